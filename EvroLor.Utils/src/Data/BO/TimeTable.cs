/*
 * Holds one time stamp for a user. It carries its type, project and process, flags for start,
 * validity, processing, synchronisation, deletion and pending state, and who set it manually and
 * when.
 */
using System;

namespace EvroLor.Utils.Data.BO
{
    public class TimeTable
    {
        public Int64 timestampID { get; set; }
        public Int64 userID { get; set; }
        public int timeTableTypeID { get; set; }
        /// <summary>
        /// DateTimeOffset keeps the offset of the recorded moment, whereas manuallySetDate and
        /// lastActivity are plain DateTime.
        /// </summary>
        public DateTimeOffset timeStamp { get; set; }
        /// <summary>
        /// Tells whether this stamp marks the start of a span rather than its end.
        /// </summary>
        public bool isStart { get; set; }
        public bool isValid { get; set; }
        public int projectID { get; set; }
        public int? processID { get; set; }
        /// <summary>
        /// The nullable flags can be left unset, which is distinct from false.
        /// </summary>
        public bool? isProcessed { get; set; }
        public bool? isSynchronized { get; set; }
        public Int64? manuallySetBy { get; set; }
        public DateTime? manuallySetDate { get; set; }
        public string comment { get; set; }
        public bool isDeleted { get; set; }
        public bool isPending { get; set; }
        public DateTime? lastActivity { get; set; }
        public int? customerID { get; set; }
        /// <summary>
        /// Non-nullable, unlike customerID.
        /// </summary>
        public Int64 kundeId { get; set; }
        public bool autoWorktime { get; set; }
        public int nettoZeitKorrekturTyp { get; set; }

        public override string ToString()
        {
            return string.Format("ID:{0} timeStamp:{1}", this.timestampID, this.timeStamp);
        }
    }
}
