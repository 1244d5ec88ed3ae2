/*
 * Serializable data contract carrying a user name and a password for manual login.
 */
using System;

using System.Runtime.Serialization;

namespace EvroLor.Common.Core
{
    [DataContract]
    [Serializable]
    public class ManuellLoginAkkreditiv
    {
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string Passwort { get; set; }
    }
}
