-- Geplante Arbeitstage (Planzeiten, keine historischen Definitionen) eines Benutzers; workTime in Minuten
SELECT id, userID, weekDayID, workTime, abzugProzent, isWorkingDay
FROM UserWorkDay
WHERE userID = @userID AND HistArbeitszeitDef = 0 AND contextTyp = 0 AND geloescht = 0 AND aktiv = 1
ORDER BY weekDayID
