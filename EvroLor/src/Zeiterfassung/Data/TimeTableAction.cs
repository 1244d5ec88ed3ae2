/*
 * Serializable record of one action on a time-table entry: its type and state, who started it and
 * who decided it and when, the old and new entry values, a comment, and the source address and
 * application. The display members show the initiator's data while the action is Pending and the
 * decider's data otherwise, and GetBaseUri builds an internal link to the action.
 */
using System;
using System.Runtime.Serialization;
using Evrolor.Zeiterfassung.Data.Interfaces;

namespace Evrolor.Zeiterfassung.Data
{
    [Serializable]
    [DataContract]
    public class TimeTableAction : IAction, IHyperlinkObject
    {
        [DataMember]
        public long ID { get; set; }

        [DataMember]
        public TimeTableActionTypes ActionType { get; set; }

        [DataMember]
        public TimeTableActionStates ActionState { get; set; }

        [DataMember]
        public long ActionInitiatedUserID { get; set; }

        [DataMember]
        public DateTimeOffset ActionInitiatedTimeStamp { get; set; }

        [DataMember]
        public long ActionDecidedUserID { get; set; }

        [DataMember]
        public DateTimeOffset? ActionDecidedDateTime { get; set; }

        public long DisplayUserID
        {
            // Only Pending shows the initiator; every other state, including ApprovedAL and
            // ApprovedHR, shows ActionDecidedUserID.
            get { return ActionState == TimeTableActionStates.Pending ? ActionInitiatedUserID : ActionDecidedUserID ; }
        }

        public DateTimeOffset? DisplayDateTime
        {
            // The initiation timestamp is wrapped so that both branches have the type
            // DateTimeOffset?.
            get { return ActionState == TimeTableActionStates.Pending ? new DateTimeOffset?(ActionInitiatedTimeStamp) : ActionDecidedDateTime; }
        }

        [DataMember]
        public long TimeTableEntryID { get; set; }

        [DataMember]
        public long TargetUserID { get; set; }

        [DataMember]
        public DateTimeOffset? OldEntryValue { get; set; }

        [DataMember]
        public DateTimeOffset? NewEntryValue { get; set; }

        [DataMember]
        public long SourceIPData { get; set; }

        /// <summary>
        /// Starts as an empty string rather than null.
        /// </summary>
        [DataMember]
        public string Comment { get; set; } = String.Empty;

        public System.Net.IPAddress SourceIPAddress
        {
            get { return new System.Net.IPAddress(SourceIPData); }
        }

        [DataMember]
        public string SourceApplicationInfo { get; set; }

        public Uri GetBaseUri()
        {
            string path = @"object/entryaction/" + Common.SerializationUtil.SerializeForUrl(ID);
            return new UriBuilder("aze", "local", -1, path).Uri;
        }
    }
}
