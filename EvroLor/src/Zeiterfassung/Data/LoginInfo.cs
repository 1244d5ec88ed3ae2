/*
 * Serializable record of a login session: method, user, timeout, session ID, source address and
 * application, and a MasterApplication flag that defaults to true.
 */
using System;
using System.Net;
using System.Runtime.Serialization;
using EvroLor.UserManagement;

namespace Evrolor.Zeiterfassung.Data
{
    [Serializable]
    [DataContract]
    public class LoginInfo
    {
        [DataMember]
        public LoginMethod Method { get; set; }
        [DataMember]
        public User LoggedUser { get; set; }
        [DataMember]
        public DateTime Timeout { get; set; }
        [DataMember]
        public string SessionID { get; set; }

        [DataMember]
        public long SourceIPData { get; set; }
        /// <summary>
        /// Rebuilt on each read from SourceIPData; the IPAddress(long) constructor yields only IPv4
        /// addresses.
        /// </summary>
        public IPAddress SourceIPAddress { get { return new IPAddress(SourceIPData); } }

        [DataMember]
        public string SourceApplicationInfo { get; set; }
        [DataMember]
        public bool MasterApplication { get; set; } = true;
    }
}
