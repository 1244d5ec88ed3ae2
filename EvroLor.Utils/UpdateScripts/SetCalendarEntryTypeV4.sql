-- SetCalendarEntryTypeV4: legt eine Kalendereintragsart an (@calendarEntryTypeID = 0) oder ändert sie und liefert ihre ID.
-- Stand nach Update2169 (neu: workdayRate, noWorkdayRate); Contect.ExcuteScript("SetCalendarEntryTypeV4.sql").
IF EXISTS (SELECT * FROM INFORMATION_SCHEMA.ROUTINES WHERE ROUTINE_NAME = 'SetCalendarEntryTypeV4' AND ROUTINE_TYPE = 'PROCEDURE')
	DROP PROCEDURE [dbo].[SetCalendarEntryTypeV4]
GO
CREATE PROCEDURE [dbo].[SetCalendarEntryTypeV4]
	@calendarEntryTypeID int, @calendarEntryType nvarchar(100), @calendarEntryClassID varchar(50), @calendarEntryCollisionTypeID varchar(20), @isAbsence bit, @visible bit, @planMode bit, @multipleApproval bit, @fullAssistantRights bit, @outOfOfficeEmail bit, @doExchangeEntry bit, @chargeValue int, @foreColor int, @backColor int, @calendarEntryDayTypeID varchar(20), @dayValue decimal(5,2), @hourValue decimal(5,2), @shortName nvarchar(10), @sendEmail bit, @requestMode bit, @approvalRequired bit, @ignoreVisibleALTA bit, @sortingNumber int, @prioritaet int, @isStellvertreterAktiviert bit, @istVerfuegbar bit, @deputyActivation int, @defaultStatus varchar(20), @sollZeit int, @isCommentVisible bit, @limitValue decimal(18,2), @limitType int, @notificationType int, @workdayRate decimal(10,2), @noWorkdayRate decimal(10,2)
AS
BEGIN
	SET NOCOUNT ON;
	IF @calendarEntryTypeID IS NULL OR @calendarEntryTypeID = 0
	BEGIN
		INSERT INTO CalendarEntryType (calendarEntryType, calendarEntryClassID, calendarEntryCollisionTypeID, isAbsence, visible, planMode, multipleApproval, fullAssistantRights, outOfOfficeEmail, doExchangeEntry, chargeValue, foreColor, backColor, calendarEntryDayTypeID, dayValue, hourValue, shortName, sendEmail, requestMode, approvalRequired, ignoreVisibleALTA, sortingNumber, prioritaet, isStellvertreterAktiviert, istVerfuegbar, deputyActivation, defaultStatus, sollZeit, isCommentVisible, limitValue, limitType, notificationType, workdayRate, noWorkdayRate)
		VALUES (@calendarEntryType, @calendarEntryClassID, @calendarEntryCollisionTypeID, @isAbsence, @visible, @planMode, @multipleApproval, @fullAssistantRights, @outOfOfficeEmail, @doExchangeEntry, @chargeValue, @foreColor, @backColor, @calendarEntryDayTypeID, @dayValue, @hourValue, @shortName, @sendEmail, @requestMode, @approvalRequired, @ignoreVisibleALTA, @sortingNumber, @prioritaet, @isStellvertreterAktiviert, @istVerfuegbar, @deputyActivation, @defaultStatus, @sollZeit, @isCommentVisible, @limitValue, @limitType, @notificationType, @workdayRate, @noWorkdayRate)
		SET @calendarEntryTypeID = SCOPE_IDENTITY()
	END
	ELSE
		UPDATE CalendarEntryType SET calendarEntryType = @calendarEntryType, calendarEntryClassID = @calendarEntryClassID, calendarEntryCollisionTypeID = @calendarEntryCollisionTypeID, isAbsence = @isAbsence, visible = @visible, planMode = @planMode, multipleApproval = @multipleApproval, fullAssistantRights = @fullAssistantRights, outOfOfficeEmail = @outOfOfficeEmail, doExchangeEntry = @doExchangeEntry, chargeValue = @chargeValue, foreColor = @foreColor, backColor = @backColor, calendarEntryDayTypeID = @calendarEntryDayTypeID, dayValue = @dayValue, hourValue = @hourValue, shortName = @shortName, sendEmail = @sendEmail, requestMode = @requestMode, approvalRequired = @approvalRequired, ignoreVisibleALTA = @ignoreVisibleALTA, sortingNumber = @sortingNumber, prioritaet = @prioritaet, isStellvertreterAktiviert = @isStellvertreterAktiviert, istVerfuegbar = @istVerfuegbar, deputyActivation = @deputyActivation, defaultStatus = @defaultStatus, sollZeit = @sollZeit, isCommentVisible = @isCommentVisible, limitValue = @limitValue, limitType = @limitType, notificationType = @notificationType, workdayRate = @workdayRate, noWorkdayRate = @noWorkdayRate
		WHERE calendarEntryTypeID = @calendarEntryTypeID
	SELECT @calendarEntryTypeID AS calendarEntryTypeID
END
GO
