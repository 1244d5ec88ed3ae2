using System;

namespace EvroLor.Utils
{
    /// <summary>
    /// Änderungsstempel für die Synchronisation (Tabelle SyncTimeStamps)
    /// </summary>
    public class SyncObject
    {
        public UInt64 SyncId { get; set; }

        public SyncTypEnum SyncTyp { get; set; }

        /// <summary>
        /// Nullable, so a stamp may carry no subtype.
        /// </summary>
        public int? SubTyp { get; set; }

        public UInt64 UserId { get; set; }

        public DateTime TimeStamp { get; set; }
    }
}
