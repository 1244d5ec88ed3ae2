-- Ein Kalendereintrag mit allen Änderungen (eine Zeile je Änderung, die neueste zuerst), Bezeichnungen in der Sprache @lang
SELECT ce.calendarEntryID, ce.userID, ce.entryStart, ce.entryEnd, ce.caption, ce.calendarEntryTypeID,
	CASE @lang WHEN 'de' THEN ISNULL(ct.calendarEntryType_DE, ct.calendarEntryType) WHEN 'gr' THEN ISNULL(ct.calendarEntryType_GR, ct.calendarEntryType) WHEN 'ru' THEN ISNULL(ct.calendarEntryType_RU, ct.calendarEntryType) ELSE ct.calendarEntryType END AS calendarEntryType,
	ct.calendarEntryClassID, ce.visible, ce.deputyID, ce.deputy2Id, ce.deputy3Id, ce.deputy4Id, ce.deputy5Id, ce.calendarEntryDayTimeID,
	ce.overTimeMinutes, ce.approveCount, ce.StartNachmittag, ce.EndVormittag, ce.groupId, ce.isOverTimeCustom,
	cc.calendarEntryChangeTypeID,
	CASE @lang WHEN 'de' THEN ISNULL(cct.calendarEntryChangeType_DE, cct.calendarEntryChangeType) ELSE cct.calendarEntryChangeType END AS calendarEntryChangeType,
	cc.changerUserID, cc.changeDateTime, cc.comment
FROM CalendarEntry ce
	INNER JOIN CalendarEntryType ct ON ct.calendarEntryTypeID = ce.calendarEntryTypeID
	INNER JOIN CalendarEntryChange cc ON cc.calendarEntryID = ce.calendarEntryID
	LEFT JOIN CalendarEntryChangeType cct ON cct.calendarEntryChangeTypeID = cc.calendarEntryChangeTypeID
WHERE ce.calendarEntryID = @calendarEntryID
ORDER BY cc.changeDateTime DESC, cc.calendarEntryChangeID DESC
