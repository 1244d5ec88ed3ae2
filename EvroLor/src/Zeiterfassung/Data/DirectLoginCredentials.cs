/*
 * Serializable data contract pairing a numeric user ID with a password for direct login.
 */
using System;
using System.Runtime.Serialization;

namespace Evrolor.Zeiterfassung.Data
{
    [Serializable]
    [DataContract]
    public class DirectLoginCredentials
    {
        [DataMember]
        public ulong ID { get; set; }
        [DataMember]
        public string Password { get; set; }
    }
}
