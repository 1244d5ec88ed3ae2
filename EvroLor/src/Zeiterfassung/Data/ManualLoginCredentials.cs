/*
 * Serializable data contract carrying a user name and a password for manual login.
 */
using System;
using System.Runtime.Serialization;

namespace Evrolor.Zeiterfassung.Data
{
    [Serializable]
    [DataContract]
    public class ManualLoginCredentials
    {
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Password { get; set; }
    }
}
