/*
 * Describes a user for absence handling: master data, org unit, dates, visibility flags, approval
 * count, default deputy, attributes, rights and planned work time per weekday. Apart from the
 * display name and the workday check, every member is a plain auto-property with no validation, so
 * IsWorkDay depends entirely on what a caller has loaded into WorkDays.
 */
using System;
using System.Collections.Generic;
using EvroLor.UserManagement;

namespace EvroLor.Utils
{
    /// <summary>
    /// Benutzer mit den Angaben für Abwesenheiten (Stammdaten, Abteilung, Stellvertretung, Attribute)
    /// </summary>
    [Serializable]
    public class AbsenceUser : User
    {
        public AbsenceUser()
        {
        }

        /// <summary>
        /// Sets only the id and both names. WorkDays and Attributes start as empty lists,
        /// references such as OrgUnit and DefaultDeputy stay null, and the dates stay
        /// DateTime.MinValue.
        /// </summary>
        public AbsenceUser(ulong id, string firstName, string surName)
        {
            ID = id;
            FirstName = firstName;
            SurName = surName;
        }

        /// <summary>
        /// Anzeigename "Nachname, Vorname"
        /// </summary>
        public string UserFullName
        {
            // Null names concatenate as empty text, so a null FirstName with SurName X gives "X,
            // ".
            get { return SurName + ", " + FirstName; }
        }

        public string MiddleName { get; set; }

        public string LoginName { get; set; }

        public string Email { get; set; }

        public string Position { get; set; }

        public string PersonalNumber { get; set; }

        public string NTSID { get; set; }

        public string Memo { get; set; }

        public bool Authenticated { get; set; }

        public OrganisationalUnit OrgUnit { get; set; }

        public int OrgUnitLevel { get; set; }

        public DateTime Birthday { get; set; }

        public DateTime EntryDate { get; set; }

        public DateTime RetirementDate { get; set; }

        public int Priority { get; set; }

        public bool AppVisible { get; set; }

        public bool Visible { get; set; }

        public bool IsActive { get; set; }

        public bool SubstitutionRequired { get; set; }

        /// <summary>
        /// Anzahl der Genehmigungen, die ein Eintrag des Benutzers braucht
        /// </summary>
        public int EntryApprovalCount { get; set; }

        public AbsenceUser DefaultDeputy { get; set; }

        public List<UserAttribute> Attributes { get; } = new List<UserAttribute>();

        public bool IstHistorischeArbeitszeitAktiv { get; set; }

        public AuthorisationList Authorisations { get; set; }

        public Gender Gender { get; set; }

        /// <summary>
        /// Geplante Arbeitszeit je Wochentag
        /// </summary>
        public WorkDayList WorkDays { get; set; } = new WorkDayList();

        /// <summary>
        /// Ein Wochentag mit geplanter Arbeitszeit ist ein Arbeitstag.
        /// </summary>
        public bool IsWorkDay(DayOfWeek dayOfWeek)
        {
            // Shifts the value by one, e.g. Monday (1) becomes WorkWeekDay 2.
            WorkWeekDay weekDay = ArbeitszeitDefinition.TransformToWorkWeekDay(dayOfWeek);

            // True only when some entry has that weekday and more than zero hours. An empty list
            // gives false, and a null WorkDays throws.
            return WorkDays.Exists(w => w.WeekDay == weekDay && w.WorkTime > 0);
        }
    }
}
