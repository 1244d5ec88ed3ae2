-- Alle nicht gelöschten Kalendereintragstypen, Bezeichnungen in der Sprache @lang
SELECT ct.calendarEntryTypeID,
	CASE @lang WHEN 'de' THEN ISNULL(ct.calendarEntryType_DE, ct.calendarEntryType) WHEN 'gr' THEN ISNULL(ct.calendarEntryType_GR, ct.calendarEntryType) WHEN 'ru' THEN ISNULL(ct.calendarEntryType_RU, ct.calendarEntryType) ELSE ct.calendarEntryType END AS calendarEntryType,
	ct.calendarEntryClassID,
	CASE @lang WHEN 'de' THEN ISNULL(cl.calendarEntryClass_DE, cl.calendarEntryClass) ELSE cl.calendarEntryClass END AS calendarEntryClass,
	ct.calendarEntryCollisionTypeID, ct.isAbsence, ct.visible, ct.shortName, ct.foreColor, ct.backColor, ct.sortingNumber, ct.prioritaet
FROM CalendarEntryType ct
	LEFT JOIN CalendarEntryClass cl ON cl.calendarEntryClassID = ct.calendarEntryClassID
WHERE ct.isDeleted = 0
ORDER BY ct.sortingNumber, ct.calendarEntryTypeID
