-- Verfallsdatum des Urlaubs eines Benutzers für ein Jahr setzen (NULL: kein Verfall); die Zeile des Jahres besteht bereits
UPDATE VacationLimit SET vacationExpiryDate = @expiryDate
WHERE userID = @userID AND vacationYear = @year
