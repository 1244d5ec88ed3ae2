-- Nachricht anlegen (@messageID = 0) oder ändern; liefert die ID
SET NOCOUNT ON
IF @messageID = 0
BEGIN
	INSERT INTO [Message] (fromUserID, toUserID, msgDate, msgSubject, msgBody, calendarEntryID, showActionLinks, firstEntryId)
	VALUES (@fromUserID, @toUserID, @msgDate, @msgSubject, @msgBody, @calendarEntryID, @showActionLinks, @firstEntryId)
	SET @messageID = SCOPE_IDENTITY()
END
ELSE
	UPDATE [Message] SET fromUserID = @fromUserID, toUserID = @toUserID, msgDate = @msgDate, msgSubject = @msgSubject, msgBody = @msgBody,
		calendarEntryID = @calendarEntryID, showActionLinks = @showActionLinks, firstEntryId = @firstEntryId
	WHERE messageID = @messageID
SELECT @messageID AS messageID
