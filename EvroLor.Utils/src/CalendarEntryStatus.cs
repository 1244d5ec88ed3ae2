namespace EvroLor.Utils
{
    /// <summary>
    /// Status einer Änderung eines Kalendereintrags (calendarEntryChangeTypeID in CalendarEntryChange)
    /// </summary>
    public static class CalendarEntryStatus
    {
        /// <summary>
        /// These strings are written to and compared with the stored change type, so renaming a
        /// value changes what is saved and what existing rows match.
        /// </summary>
        public const string CREATE = "CREATE";
        public const string APPLICATION = "APPLICATION";
        public const string APPROVAL = "APPROVAL";
        public const string DELETION = "DELETION";
        public const string CANCELATION = "CANCELATION";
    }

    /// <summary>
    /// Aktivierung des Stellvertreters bei einer Kalendereintragsart (deputyActivation)
    /// </summary>
    public enum DeputyTypesOfActivation
    {
        /// <summary>
        /// Both activation enums use 0 for the off state, so a stored 0 converts to either of them.
        /// </summary>
        Aus = 0
    }

    /// <summary>
    /// Aktivierung des Stellvertreters bei einer Kalendereintragsart (deputyActivation), englische Namen
    /// </summary>
    public enum DeputyActivationType
    {
        Off = 0,
        Optional = 1
    }
}
