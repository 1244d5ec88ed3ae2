-- Ein Tag (auch ein Bezugstag ohne Datumsliste)
SELECT calendarDateID, dateListID, calendarDateName, calendarDate, calendarDateTypeID,
	offsetDays, switchWeekDay1, offsetDaysSWD1, switchWeekDay2, offsetDaysSWD2,
	calendarWeekOffset, complexMonth, vacationSubtractionValue, relatedCalendarDateID
FROM CalendarDate
WHERE calendarDateID = @searchDateID
