-- Kalendereinträge aller Benutzer im Zeitraum, mit der letzten Änderung; stornierte und gelöschte fehlen,
-- unsichtbare nur mit @getInvisible = 1
SELECT ce.calendarEntryID, ce.userID, ce.entryStart, ce.entryEnd, ce.caption, ce.calendarEntryTypeID,
	CASE @lang WHEN 'de' THEN ISNULL(ct.calendarEntryType_DE, ct.calendarEntryType) WHEN 'gr' THEN ISNULL(ct.calendarEntryType_GR, ct.calendarEntryType) WHEN 'ru' THEN ISNULL(ct.calendarEntryType_RU, ct.calendarEntryType) ELSE ct.calendarEntryType END AS calendarEntryType,
	ct.calendarEntryClassID, ce.visible, ce.deputyID, ce.deputy2Id, ce.deputy3Id, ce.deputy4Id, ce.deputy5Id, ce.calendarEntryDayTimeID,
	ce.overTimeMinutes, ce.approveCount, ce.StartNachmittag, ce.EndVormittag, ce.groupId, ce.isOverTimeCustom,
	cc.calendarEntryChangeTypeID, cc.changerUserID, cc.changeDateTime, cc.comment
FROM CalendarEntry ce
	INNER JOIN CalendarEntryType ct ON ct.calendarEntryTypeID = ce.calendarEntryTypeID
	INNER JOIN CalendarEntryChange cc ON cc.calendarEntryID = ce.calendarEntryID
		AND cc.calendarEntryChangeID = (SELECT TOP 1 x.calendarEntryChangeID FROM CalendarEntryChange x WHERE x.calendarEntryID = ce.calendarEntryID
			ORDER BY x.changeDateTime DESC, x.calendarEntryChangeID DESC)
WHERE cc.calendarEntryChangeTypeID NOT IN ('CANCELATION', 'DELETION')
	AND ce.entryStart <= @endDate AND ce.entryEnd >= @startDate
	AND (ce.visible <> 0 OR @getInvisible = 1)
ORDER BY ce.entryStart, ce.calendarEntryID
