using System;

using System.Runtime.Serialization;


namespace EvroLor.Common.Core
{
    [DataContract]
    [Serializable]
    public class DirektLoginAkkreditiv
    {
        public ulong ID { get; set; }
        public string Passwort { get; set; }
    }
}
