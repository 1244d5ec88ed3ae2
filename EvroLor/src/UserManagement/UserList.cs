using System;
using System.Collections.Generic;

namespace EvroLor.UserManagement
{
    /// <summary>
    /// Liste von Benutzern
    /// </summary>
    [Serializable]
    public class UserList : List<User>
    {
    }
}
