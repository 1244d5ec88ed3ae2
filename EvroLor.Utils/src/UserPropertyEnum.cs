namespace EvroLor.Utils
{
    /// <summary>
    /// Values run from 0 to 20 with no gaps, and each matches the number in its comment. Member
    /// names mix casing (SubstitutionRequired, teilAbzug), so a name-to-value lookup such as
    /// Enum.Parse must match them exactly unless it ignores case. Changing a number changes what
    /// any stored or indexed integer refers to, and renaming a member breaks lookups by name.
    /// </summary>
    public enum UserPropertyEnum
    {
        /// <summary>
        /// user.surname = 0 => item
        /// </summary>
        surname = 0,
        /// <summary>
        /// user.firstname = 1 => item
        /// </summary>
        firstname = 1,
        /// <summary>
        /// user.middlename = 2 => item 
        /// </summary>
        middlename = 2,
        /// <summary>
        /// user.birthday = 3 => item
        /// </summary>
        birthday = 3,
        /// <summary>
        /// user.loginName = 4 => item 
        /// </summary>
        loginName = 4,
        /// <summary>
        /// user.loginPassword = 5 => item 
        /// </summary>
        loginPassword = 5,
        /// <summary>
        /// user.ntsid = 6 = item
        /// </summary>
        ntsid = 6,
        /// <summary>
        /// user.entryDate = 7 = item
        /// </summary>
        entryDate = 7, 
        /// <summary>
        /// user.retirementDate = 8 => item 
        /// </summary>
        retirementDate = 8,
        /// <summary>
        /// user.entryApprovalCount = 9 = item
        /// </summary>
        entryApprovalCount = 9,
        /// <summary>
        /// user.memo == 10 => item 
        /// </summary>
        memo = 10,
        /// <summary>
        /// user.appVisible == 11 => item 
        /// </summary>
        appVisible = 11,
        /// <summary>
        /// user.defaultDeputyID = 12 => item
        /// </summary>
        defaultDeputyID = 12,
        /// <summary>
        /// user.defaultDeputy2ID == 13 => item 
        /// </summary>
        defaultDeputy2ID = 13,
        /// <summary>
        /// user.defaultDeputy3ID == 14 => item 
        /// </summary>
        defaultDeputy3ID = 14,
        /// <summary>
        /// user.defaultDeputy4ID = 15 => item 
        /// </summary>
        defaultDeputy4ID = 15,
        /// <summary>
        /// user.defaultDeputy5ID = 16 => item 
        /// </summary>
        defaultDeputy5ID = 16,
        /// <summary>
        /// user.userDefinedApproval = 17 => item
        /// </summary>
        userDefinedApproval = 17,
        /// <summary>
        /// user.SubstitutionRequired  = 18 => item 
        /// </summary>
        SubstitutionRequired = 18,
        /// <summary>
        /// user.obligatorySubstitutes  = 19 => item
        /// </summary>
        obligatorySubstitutes = 19,
        /// <summary>
        /// teilAbzug = 20
        /// </summary>
        teilAbzug = 20,
    }
}
