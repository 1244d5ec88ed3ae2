/*
 * An employee acts as a group context. It can copy its ID and names from a User, and it exposes
 * that ID through IKontext as KtxId with the type Mitarbeiter.
 */
using System.Collections.Generic;
using Evrolor.Zeiterfassung.Data.Einstellungen;
using EvroLor.UserManagement;

namespace Evrolor.Zeiterfassung.Data
{
    public class Mitarbeiter : IKontext
    {
        public Mitarbeiter()
        {
        }

        /// <summary>
        /// A null user throws a NullReferenceException. The values are copied, so later changes to
        /// user do not reach this object.
        /// </summary>
        public Mitarbeiter(User user)
        {
            ID = user.ID;
            FirstName = user.FirstName;
            SurName = user.SurName;
        }

        public ulong ID { get; set; }

        public KontextTyp KtxTyp
        {
            get { return KontextTyp.Mitarbeiter; }
        }

        /// <summary>
        /// The getter and setter both go through ID, so KtxId and ID always hold the same value.
        /// </summary>
        public ulong KtxId
        {
            get { return ID; }
            set { ID = value; }
        }

        public string FirstName { get; set; }

        public string SurName { get; set; }

        public string FullName
        {
            // For example, SurName "Muster" and FirstName "Erika" give "Muster, Erika". A null
            // name becomes empty, which gives ", Erika".
            get { return SurName + ", " + FirstName; }
        }

        public string PersonnelNumber { get; set; }

        public Abteilung OrgUnit { get; set; }

        public MitarbeiterEinstellungen Einstellungen { get; set; }

        public List<Abteilung> Abteilungen { get; set; }
    }
}
