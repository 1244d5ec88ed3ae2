using System;

namespace EvroLor.Utils
{
    /// <summary>
    /// Interne Nachricht von einem Benutzer an einen anderen, ggf. zu einem Kalendereintrag
    /// </summary>
    public class UserMessage
    {
        public ulong ID { get; set; }

        public AbsenceUser FromUser { get; set; }

        public AbsenceUser ToUser { get; set; }

        public DateTime MsgDate { get; set; }

        public string Subject { get; set; }

        public string Body { get; set; }

        /// <summary>
        /// May stay null, since a message need not belong to a calendar entry.
        /// </summary>
        public CalendarEntry CalEntry { get; set; }

        public bool ShowActionLinks { get; set; }

        public ulong firstEntryId { get; set; }
    }
}
