-- Planzeit eines Wochentags anlegen oder ändern
IF EXISTS (SELECT id FROM UserWorkDay WHERE userID = @userID AND weekDayID = @weekDay AND HistArbeitszeitDef = 0 AND contextTyp = 0 AND geloescht = 0)
	UPDATE UserWorkDay SET workTime = @workTime, abzugProzent = @abzugProzent
	WHERE userID = @userID AND weekDayID = @weekDay AND HistArbeitszeitDef = 0 AND contextTyp = 0 AND geloescht = 0
ELSE
	INSERT INTO UserWorkDay (userID, weekDayID, workTime, abzugProzent) VALUES (@userID, @weekDay, @workTime, @abzugProzent)
