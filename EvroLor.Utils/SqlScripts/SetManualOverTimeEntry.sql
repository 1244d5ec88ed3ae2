-- Manuellen Überstundeneintrag anlegen (@calendarEntryID = 0) oder ändern; Typ nach Klasse OVERTIME_MADE (@overTimeMade = 1)
-- oder OVERTIME_TAKEN, die Änderung wird protokolliert; liefert die ID
SET NOCOUNT ON
DECLARE @typeID int
SELECT @typeID = MIN(calendarEntryTypeID) FROM CalendarEntryType
WHERE isDeleted = 0 AND calendarEntryClassID = CASE WHEN @overTimeMade = 1 THEN 'OVERTIME_MADE' ELSE 'OVERTIME_TAKEN' END
IF @calendarEntryID = 0
BEGIN
	INSERT INTO CalendarEntry (userID, entryStart, entryEnd, caption, calendarEntryTypeID, visible, overTimeMinutes)
	VALUES (@userID, @entryDateStart, @entryDateEnd, '', @typeID, 1, CAST(@overTimeMinutes AS int))
	SET @calendarEntryID = SCOPE_IDENTITY()
END
ELSE
	UPDATE CalendarEntry SET entryStart = @entryDateStart, entryEnd = @entryDateEnd, calendarEntryTypeID = @typeID,
		overTimeMinutes = CAST(@overTimeMinutes AS int)
	WHERE calendarEntryID = @calendarEntryID
INSERT INTO CalendarEntryChange (changerUserID, calendarEntryID, changeDateTime, calendarEntryChangeTypeID, comment)
VALUES (@changerUserID, @calendarEntryID, GETDATE(), @calendarEntryChangeTypeID, @comment)
SELECT @calendarEntryID AS calendarEntryID
