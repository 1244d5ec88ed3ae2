/*
 * Base report options shared by the derived option classes: a report type, a Mitarbeiter
 * collection, and a StringHashMap Lang that is created empty.
 */
using System.Collections.ObjectModel;
using Evrolor.Zeiterfassung.Data;

namespace Evrolor.Common.Core.Zeiterfassung.Berichte
{
    public class BasisBerichtOptionen
    {
        public BerichtTyp Typ { get; set; }

        public ObservableCollection<Mitarbeiter> Mitarbeiter { get; set; }

        public StringHashMap Lang { get; set; } = new StringHashMap();
    }
}
