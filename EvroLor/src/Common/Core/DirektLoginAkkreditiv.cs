/*
 * Serializable data contract carrying a numeric ID and a password for direct login.
 */
using System;

using System.Runtime.Serialization;


namespace EvroLor.Common.Core
{
    [DataContract]
    [Serializable]
    public class DirektLoginAkkreditiv
    {
        [DataMember]
        public ulong ID { get; set; }
        [DataMember]
        public string Passwort { get; set; }
    }
}
