/*
 * A department holds its ID, name, parent, colors, calendar and authorisations. The constructor
 * sets only ID and Name, so Parent, ExchangeCalendar and Authorisations stay null, and the colors
 * stay Color.Empty until they are assigned.
 */
using System.Drawing;
using EvroLor.Utils;

namespace EvroLor.UserManagement
{
    /// <summary>
    /// Abteilung (Tabelle OrganisationalUnit)
    /// </summary>
    public class OrganisationalUnit
    {
        public OrganisationalUnit(int id, string name)
        {
            ID = id;
            Name = name;
        }

        public int ID { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// übergeordnete Abteilung
        /// </summary>
        public OrganisationalUnit Parent { get; set; }

        public Color ForeColor { get; set; }

        public Color BackColor { get; set; }

        public string ExchangeCalendar { get; set; }

        public AuthorisationList Authorisations { get; set; }
    }
}
