-- GetCalendarEntryTypes: alle nicht gelöschten Kalendereintragsarten mit der Bezeichnung der Art und ihrer Klasse in @lang ('de' oder sonst englisch).
-- Stand nach Update2143 (neu: sollZeit); Contect.ExcuteScript("GetCalendarEntryTypes.sql").
IF EXISTS (SELECT * FROM INFORMATION_SCHEMA.ROUTINES WHERE ROUTINE_NAME = 'GetCalendarEntryTypes' AND ROUTINE_TYPE = 'PROCEDURE')
	DROP PROCEDURE [dbo].[GetCalendarEntryTypes]
GO
CREATE PROCEDURE [dbo].[GetCalendarEntryTypes]
	@lang nvarchar(16)
AS
BEGIN
	SET NOCOUNT ON;
	SELECT t.calendarEntryTypeID,
		CASE WHEN @lang = 'de' THEN ISNULL(t.calendarEntryType_DE, t.calendarEntryType) ELSE t.calendarEntryType END AS calendarEntryTypeName,
		CASE WHEN @lang = 'de' THEN c.calendarEntryClass_DE ELSE c.calendarEntryClass END AS calendarEntryClassName,
		t.calendarEntryType, t.calendarEntryClassID, t.calendarEntryCollisionTypeID, t.isAbsence, t.visible, t.planMode, t.multipleApproval, t.fullAssistantRights, t.outOfOfficeEmail, t.doExchangeEntry, t.chargeValue, t.foreColor, t.backColor, t.calendarEntryDayTypeID, t.dayValue, t.hourValue, t.shortName, t.sendEmail, t.requestMode, t.approvalRequired, t.ignoreVisibleALTA, t.sortingNumber, t.prioritaet, t.isStellvertreterAktiviert, t.istVerfuegbar, t.deputyActivation, t.defaultStatus, t.sollZeit
	FROM CalendarEntryType t
	LEFT JOIN CalendarEntryClass c ON c.calendarEntryClassID = t.calendarEntryClassID
	WHERE t.isDeleted = 0
	ORDER BY t.sortingNumber, t.calendarEntryTypeID
END
GO
