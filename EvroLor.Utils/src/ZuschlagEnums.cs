namespace EvroLor.Utils
{
    /// <summary>
    /// The order differs from ZuschlagCombSorted, so map between the two by name: Nacht is 11 here
    /// but 1 there.
    /// </summary>
    public enum ZuschlagComb
    {
        NoZuschlag = 0,
        Samstag,
        SamstagFeiertag,
        SamstagNacht,
        SamstagFeiertagNacht,
        Sonntag,
        SonntagFeiertag,
        SonntagNacht,
        SonntagFeiertagNact,
        Feiertag,
        FeiertagNacht,
        Nacht,
        OverTime
    }

    /// <summary>
    /// There is no OverTime here, so ZuschlagComb.OverTime (12) has no counterpart.
    /// </summary>
    public enum ZuschlagCombSorted
    {
        NoZuschlag = 0,
        Nacht,
        Samstag,
        SamstagNacht,
        SamstagFeiertag,
        SamstagFeiertagNacht,
        Sonntag,
        SonntagNacht,
        SonntagFeiertag,
        SonntagFeiertagNact,
        Feiertag,
        FeiertagNacht,
    }

    /// <summary>
    /// Zus.: Wie wird der Zeitraum angerechnet
    /// </summary>
    public enum ZuschlagPeriod
    {
        /// <summary>
        /// Tag: Wird nur gebraucht sofern in der DB wert eingetragen wurde
        /// </summary>
        Tag = 1,
        /// <summary>
        /// Monat Standart wert
        /// </summary>
        Monat = 2,
        /// <summary>
        /// The percentage variants follow Tag (1) and Monat (2) as 3 and 4.
        /// </summary>
        TagInProzent = 3,
        MonatInProzent = 4
    }
    /// <summary>
    /// Mögliche Art der Berechnung
    /// </summary>
    public enum ZuschlagTyp
    {
        /// <summary>
        /// nur einen, nicht Kombinierte Zuschlag
        /// </summary>
        NurHochst = 0,
        /// <summary>
        /// wird der 3. Bit nur Kombiniert angerechnet.
        /// 
        /// </summary>
        HochsteAndNacht = 1,
        /// <summary>
        /// alle mögliche Kombinationen einzeln anrechnen
        /// 
        /// </summary>
        AlleKombination = 2,
        /// <summary>
        /// Bedeutet kein Zuschlag ist eingestellt
        /// </summary>
        Null = 99
    }
}
