/*
 * This class holds a department name for Mitarbeiter.OrgUnit and Mitarbeiter.Abteilungen.
 */
namespace Evrolor.Zeiterfassung.Data
{
    public class Abteilung
    {
        public string Name { get; set; }
    }
}
