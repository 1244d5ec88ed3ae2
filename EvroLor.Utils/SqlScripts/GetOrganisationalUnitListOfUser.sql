-- Organisationseinheiten eines Benutzers mit Level und Typ der Zugehörigkeit (Typname in der Sprache @lang)
SELECT ou.organisationalUnitID, ou.organisationalUnitName, ouu.unitUserLevelID, ouu.unitUserTypeID, ouu.priority,
	CASE @lang WHEN 'de' THEN ut.unitUserType_DE WHEN 'gr' THEN ut.unitUserType_GR WHEN 'ru' THEN ut.unitUserTape_RU ELSE ut.unitUserType END AS unitUserType
FROM OrganisationalUnit_has_User ouu
INNER JOIN OrganisationalUnit ou ON ou.organisationalUnitID = ouu.organisationalUnitID
LEFT JOIN UnitUserType ut ON ut.unitUserTypeID = ouu.unitUserTypeID
WHERE ouu.userID = @userID
ORDER BY ouu.priority, ou.organisationalUnitName
