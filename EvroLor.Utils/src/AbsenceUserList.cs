/*
 * Declares a serializable list type for absence users that adds nothing to UserList.
 */
using Evrolor.Zeiterfassung.Data.Einstellungen;
using EvroLor.UserManagement;
using System;
using System.Net.Mail;

namespace EvroLor.Utils
{
    [Serializable]
    public class AbsenceUserList:UserList
    {
        public AbsenceUserList() : base() { }
    }
}
