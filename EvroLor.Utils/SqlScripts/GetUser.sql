-- Ein Benutzer mit seiner Organisationseinheit (Zugehörigkeit vom Typ @unitUserTypeID)
SELECT u.userID, u.surname, u.firstname, u.middlename, u.loginName, u.email, u.position, u.genderValue, u.personalNumber,
	u.birthday, u.entryDate, u.retirementDate, u.priority, u.appVisible, u.visible, u.exclusionUserID, u.defaultDeputyID,
	u.userDefinedApproval, u.entryApprovalCount, u.SubstitutionRequired, u.teilAbzug, u.memo,
	CASE WHEN u.loginName IS NULL OR u.loginName = '' THEN 0 ELSE 1 END AS hasLogin,
	ou.organisationalUnitID, ou.organisationalUnitName, ouu.unitUserLevelID, ou.foreColor, ou.backColor, ou.exchangeCalendar
FROM [User] u
LEFT JOIN OrganisationalUnit_has_User ouu ON ouu.userID = u.userID AND ouu.unitUserTypeID = @unitUserTypeID
LEFT JOIN OrganisationalUnit ou ON ou.organisationalUnitID = ouu.organisationalUnitID
WHERE u.userID = @userID
