-- Legt einen Benutzer an (@userID = 0) oder ändert den Benutzer @userID; liefert die userID
IF @userID = 0
BEGIN
	INSERT INTO [User] (surname, firstname, middlename, birthday, loginName, loginPassword, entryDate, retirementDate, appVisible,
		defaultDeputyID, userDefinedApproval, entryApprovalCount, exclusionUserID, SubstitutionRequired, teilAbzug, memo)
	VALUES (@surname, @firstname, @middlename, @birthday, @loginName, @loginPassword, @entryDate, @retirementDate, @appVisible,
		@defaultDeputyID, @userDefinedApproval, @entryApprovalCount, @exclusionUserID, @SubstitutionRequired, @TeilAbzug, @memo)
	SET @userID = SCOPE_IDENTITY()
END
ELSE
	UPDATE [User] SET surname = @surname, firstname = @firstname, middlename = @middlename, birthday = @birthday,
		loginName = @loginName, loginPassword = @loginPassword, entryDate = @entryDate, retirementDate = @retirementDate,
		appVisible = @appVisible, defaultDeputyID = @defaultDeputyID, userDefinedApproval = @userDefinedApproval,
		entryApprovalCount = @entryApprovalCount, exclusionUserID = @exclusionUserID, SubstitutionRequired = @SubstitutionRequired,
		teilAbzug = @TeilAbzug, memo = @memo
	WHERE userID = @userID
SELECT @userID AS userID
