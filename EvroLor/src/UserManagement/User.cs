/*
 * DataContractSerializer writes only the DataMember properties. Serializable also allows runtime
 * serialization.
 */
using System;
using System.Runtime.Serialization;

namespace EvroLor.UserManagement
{
    /// <summary>
    /// Benutzer der Suite
    /// </summary>
    [Serializable]
    [DataContract]
    public class User
    {
        [DataMember]
        public ulong ID { get; set; }

        [DataMember]
        public string FirstName { get; set; }

        [DataMember]
        public string SurName { get; set; }
    }
}
