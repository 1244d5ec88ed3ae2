-- Benutzer der Datumslisten; isLeader = 1: Verantwortlicher der Liste
SELECT u.userID, u.firstname, u.surname, ud.isLeader, ud.dateListID
FROM User_has_DateList ud
	INNER JOIN [User] u ON u.userID = ud.userID
ORDER BY ud.dateListID, u.surname, u.firstname
