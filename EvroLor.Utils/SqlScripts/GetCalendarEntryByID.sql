-- Ein Kalendereintrag mit allen Änderungen (eine Zeile je Änderung, die älteste zuerst: bei gleicher Sekunde gilt die letzte Zeile), Bezeichnung der Art in der Sprache @lang
SELECT ce.calendarEntryID, ce.userID, ce.entryStart, ce.entryEnd, ce.caption, ce.calendarEntryTypeID,
	CASE @lang WHEN 'de' THEN ISNULL(ct.calendarEntryType_DE, ct.calendarEntryType) ELSE ct.calendarEntryType END AS calendarEntryType,
	ct.calendarEntryClassID, ce.visible, ce.deputyID, ce.calendarEntryDayTimeID, ce.overTimeMinutes, ce.approveCount,
	ce.StartNachmittag, ce.EndVormittag, ce.groupId, ce.isOverTimeCustom,
	cc.calendarEntryChangeTypeID, cc.changerUserID, cc.changeDateTime, cc.comment
FROM CalendarEntry ce
	INNER JOIN CalendarEntryType ct ON ct.calendarEntryTypeID = ce.calendarEntryTypeID
	INNER JOIN CalendarEntryChange cc ON cc.calendarEntryID = ce.calendarEntryID
WHERE ce.calendarEntryID = @calendarEntryID
ORDER BY cc.changeDateTime, cc.calendarEntryChangeID
