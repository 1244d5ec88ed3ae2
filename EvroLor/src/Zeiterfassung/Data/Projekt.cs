/*
 * Holds a project's integer Id, its Bezeichnung and an active flag.
 */
namespace Evrolor.Zeiterfassung.Data
{
    public class Projekt
    {
        public int Id { get; set; }
        public string Bezeichnung { get; set; }

        public bool Aktiv { get; set; }
    }
}
