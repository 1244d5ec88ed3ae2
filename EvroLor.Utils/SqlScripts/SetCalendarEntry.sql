-- Kalendereintrag anlegen (@calendarEntryID = 0) oder ändern, die Änderung mit ihrem Typ festhalten; liefert die ID
SET NOCOUNT ON
IF @calendarEntryID = 0
BEGIN
	INSERT INTO CalendarEntry (userID, entryStart, entryEnd, caption, calendarEntryTypeID, visible, deputyID, calendarEntryDayTimeID,
		overTimeMinutes, approveCount, StartNachmittag, EndVormittag, groupId, isOverTimeCustom, entryTimeStamp)
	VALUES (@userID, @entryStart, @entryEnd, @caption, @calendarEntryTypeID, @visible, @deputyID, @calendarEntryDayTimeID,
		@overTimeMinutes, @approveCount, @StartNachmittag, @EndVormittag, @groupId, @isOverTimeCustom, GETDATE())
	SET @calendarEntryID = SCOPE_IDENTITY()
END
ELSE
	UPDATE CalendarEntry SET userID = @userID, entryStart = @entryStart, entryEnd = @entryEnd, caption = @caption,
		calendarEntryTypeID = @calendarEntryTypeID, visible = @visible, deputyID = @deputyID, calendarEntryDayTimeID = @calendarEntryDayTimeID,
		overTimeMinutes = @overTimeMinutes, approveCount = @approveCount, StartNachmittag = @StartNachmittag, EndVormittag = @EndVormittag,
		groupId = @groupId, isOverTimeCustom = @isOverTimeCustom, entryTimeStamp = GETDATE()
	WHERE calendarEntryID = @calendarEntryID
INSERT INTO CalendarEntryChange (changerUserID, calendarEntryID, changeDateTime, calendarEntryChangeTypeID, comment)
VALUES (@changerUserID, @calendarEntryID, GETDATE(), @calendarEntryChangeTypeID, @comment)
SELECT @calendarEntryID AS calendarEntryID
