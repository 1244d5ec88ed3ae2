-- Alle Tage, die zu einer Datumsliste gehören; Bezugstage ohne Liste lädt GetCalendarDateByID.sql nach
SELECT cd.calendarDateID, dl.dateListID AS DateListID, cd.calendarDateName, cd.calendarDate, cd.calendarDateTypeID,
	cd.offsetDays, cd.switchWeekDay1, cd.offsetDaysSWD1, cd.switchWeekDay2, cd.offsetDaysSWD2,
	cd.calendarWeekOffset, cd.complexMonth, cd.vacationSubtractionValue, cd.relatedCalendarDateID
FROM CalendarDate cd
	INNER JOIN DateList dl ON dl.dateListID = cd.dateListID
ORDER BY dl.dateListID, cd.calendarDateID
