/*
 * Represents one right as an id, a name and an allowed flag, fixed in the constructor and
 * read-only from outside; AuthorisationList is a serializable list of these with no members of its
 * own.
 */
using System;
using System.Collections.Generic;

namespace EvroLor.Utils
{
    /// <summary>
    /// Ein Recht eines Benutzers oder einer Organisationseinheit.
    /// </summary>
    [Serializable]
    public class Authorisation
    {
        public Authorisation(string id, string name, bool allowed)
        {
            ID = id;
            Name = name;
            Allowed = allowed;
        }

        public string ID { get; private set; }

        public string Name { get; private set; }

        public bool Allowed { get; private set; }
    }

    [Serializable]
    public class AuthorisationList : List<Authorisation>
    {
    }
}
