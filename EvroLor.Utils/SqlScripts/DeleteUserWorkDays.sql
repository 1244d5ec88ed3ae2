-- Die Planzeiten eines Benutzers löschen (historische Definitionen bleiben)
DELETE FROM UserWorkDay WHERE userID = @userID AND HistArbeitszeitDef = 0 AND contextTyp = 0
