using System;

using System.Runtime.Serialization;

namespace EvroLor.Common.Core
{
    [DataContract]
    [Serializable]
    public class ManuellLoginAkkreditiv
    {
        public string Name { get; set; }
        public string Passwort { get; set; }
    }
}
