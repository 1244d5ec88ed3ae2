-- wie GetUserList.sql, dazu nur Benutzer, deren Nachname, Vorname oder Anmeldename @searchTerm enthält
SELECT u.userID, u.surname, u.firstname, u.middlename, u.loginName, u.email, u.personalNumber, u.appVisible,
	ou.organisationalUnitID, ou.organisationalUnitName, ouu.unitUserLevelID
FROM [User] u
INNER JOIN OrganisationalUnit_has_User ouu ON ouu.userID = u.userID AND ouu.unitUserTypeID = @unitUserTypeID
LEFT JOIN OrganisationalUnit ou ON ou.organisationalUnitID = ouu.organisationalUnitID
WHERE (@organisationalUnitID < 0 OR ouu.organisationalUnitID = @organisationalUnitID)
	AND (@unitUserLevelID < 0 OR ouu.unitUserLevelID = @unitUserLevelID)
	AND (@appVisible < 0 OR u.appVisible = @appVisible)
	AND (u.surname LIKE '%' + @searchTerm + '%' OR u.firstname LIKE '%' + @searchTerm + '%' OR u.loginName LIKE '%' + @searchTerm + '%')
ORDER BY u.surname, u.firstname
