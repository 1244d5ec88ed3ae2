using System;
using System.Collections.ObjectModel;

namespace Evrolor.Zeiterfassung.Data
{
    /// <summary>
    /// Zwei Uhrzeiten (von/bis); in der Datenbank mit Datumsteil gespeichert.
    /// </summary>
    public class UhrzeitPaar
    {
        public UhrzeitPaar(DateTime? von, DateTime? bis)
        {
            Von = von;
            Bis = bis;
        }

        public DateTime? Von { get; set; }

        public DateTime? Bis { get; set; }

        public bool IstGueltig()
        {
            return Von.HasValue && Bis.HasValue;
        }

        /// <summary>
        /// Dauer von Von bis Bis in Minuten (0, wenn eine Seite fehlt).
        /// </summary>
        public decimal GetMinuten()
        {
            // Example: 06:00 to 14:00 gives 480. The date parts count as well, and Bis before Von
            // gives a negative value.
            return IstGueltig() ? (decimal)(Bis.Value - Von.Value).TotalMinutes : 0;
        }
    }

    /// <summary>
    /// Zeitprofil (Zeile der Tabelle Zeitprofil): Arbeitszeiten je Wochentag, Pausen, Priorität.
    /// </summary>
    public class Zeitprofil : IKontext
    {
        public KontextTyp KtxTyp
        {
            get { return KontextTyp.Zeitprofil; }
        }

        /// <summary>
        /// Independent of ZeitprofilId; set it explicitly when the profile is used as a
        /// Gruppe_Kontext entry.
        /// </summary>
        public ulong KtxId { get; set; }

        public ulong ZeitprofilId { get; set; }

        public string Bezeichnung { get; set; }

        public string Kurzbezeichnung { get; set; }

        public string Kommentar { get; set; }

        public bool Aktiv { get; set; }

        /// <summary>
        /// true: Arbeitszeit-Schicht (von/bis mit Pausen), false: Sollzeit-Schicht
        /// </summary>
        public bool Arbeitszeit { get; set; }

        public bool VorrangFeiertage { get; set; }

        public bool VorrangSonntag { get; set; }

        public UhrzeitPaar AZMontag { get; set; }

        public UhrzeitPaar AZDienstag { get; set; }

        public UhrzeitPaar AZMittwoch { get; set; }

        public UhrzeitPaar AZDonnerstag { get; set; }

        public UhrzeitPaar AZFreitag { get; set; }

        public UhrzeitPaar AZSamstag { get; set; }

        public UhrzeitPaar AZSonntag { get; set; }

        public UhrzeitPaar Pause { get; set; }

        public UhrzeitPaar Pause2 { get; set; }

        public int? Dauer { get; set; }

        public int ZeitprofilPrio { get; set; }
    }

    /// <summary>
    /// Ein Zeitprofil als Schicht einer Gruppe (Zeile aus Gruppe_Kontext mit kontextTypId = Zeitprofil).
    /// </summary>
    public class Schicht : IGruppenKontext
    {
        /// <summary>
        /// Zeitprofil is not checked for null; ZeitprofilPrio, Pause, Pause2 and GetZeitdefinition
        /// all dereference it.
        /// </summary>
        public Schicht(Zeitprofil zeitprofil)
        {
            Zeitprofil = zeitprofil;
        }

        public Zeitprofil Zeitprofil { get; private set; }

        public ulong Id { get; set; }

        public ulong GruppeId { get; set; }

        public DateTimeOffset GueltigVon { get; set; }

        public DateTimeOffset? GueltigBis { get; set; }

        public bool Aktiv { get; set; }

        public int vFarbe { get; set; }

        public int hFarbe { get; set; }

        /// <summary>
        /// These flags are held separately from the Zeitprofil's flags of the same name; setting
        /// one does not change the other.
        /// </summary>
        public bool Arbeitszeit { get; set; }

        public bool VorrangFeiertage { get; set; }

        public bool VorrangSonntag { get; set; }

        /// <summary>
        /// Anzahl freier Tage nach je 7 Schichttagen (Schichtversatz)
        /// </summary>
        public int VersatzAmEnde { get; set; }

        /// <summary>
        /// Priority of the group assignment (the test reads 5 from Gruppe_Kontext), unlike
        /// ZeitprofilPrio, which comes from the profile.
        /// </summary>
        public int Prioritaet { get; set; }

        public int ZeitprofilPrio
        {
            get { return Zeitprofil.ZeitprofilPrio; }
        }

        public UhrzeitPaar Pause
        {
            get { return Zeitprofil.Pause; }
        }

        public UhrzeitPaar Pause2
        {
            get { return Zeitprofil.Pause2; }
        }

        /// <summary>
        /// Die Zeiten des Zeitprofils für den Wochentag des Datums; null, wenn für den Tag keine Zeit definiert ist.
        /// </summary>
        public UhrzeitPaar GetZeitdefinition(DateTime tag)
        {
            UhrzeitPaar paar;

            switch (tag.DayOfWeek)
            {
                case DayOfWeek.Monday: paar = Zeitprofil.AZMontag; break;
                case DayOfWeek.Tuesday: paar = Zeitprofil.AZDienstag; break;
                case DayOfWeek.Wednesday: paar = Zeitprofil.AZMittwoch; break;
                case DayOfWeek.Thursday: paar = Zeitprofil.AZDonnerstag; break;
                case DayOfWeek.Friday: paar = Zeitprofil.AZFreitag; break;
                case DayOfWeek.Saturday: paar = Zeitprofil.AZSamstag; break;
                // Only Sunday reaches the default branch.
                default: paar = Zeitprofil.AZSonntag; break;
            }

            // A missing or half-filled pair both give null, so callers need only a null check.
            return paar != null && paar.IstGueltig() ? paar : null;
        }
    }

    /// <summary>
    /// Ein Mitarbeiter als Mitglied einer Gruppe (Zeile aus Gruppe_Kontext mit kontextTypId = Mitarbeiter).
    /// </summary>
    public class GruppenMitarbeiter : IGruppenKontext
    {
        public GruppenMitarbeiter(Mitarbeiter mitarbeiter)
        {
            Mitarbeiter = mitarbeiter;
        }

        public Mitarbeiter Mitarbeiter { get; private set; }

        public ulong Id { get; set; }

        public ulong GruppeId { get; set; }

        public DateTimeOffset GueltigVon { get; set; }

        public DateTimeOffset? GueltigBis { get; set; }

        public bool Aktiv { get; set; }

        public int vFarbe { get; set; }

        public int hFarbe { get; set; }

        public int Prioritaet { get; set; }
    }

    /// <summary>
    /// Ergebnis von ArbeitszeitUtil.GetWorktime: die gültigen Schichten des Tages und die Sollzeit in Minuten.
    /// </summary>
    public class WorktimeInfo
    {
        /// <summary>
        /// Get-only and initialized, so it is never null; callers add to the existing collection.
        /// </summary>
        public ObservableCollection<Schicht> Schichten { get; } = new ObservableCollection<Schicht>();

        /// <summary>
        /// Minutes, e.g. 480 for eight hours.
        /// </summary>
        public decimal? Worktime { get; set; }
    }
}
