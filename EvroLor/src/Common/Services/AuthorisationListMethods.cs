/*
 * Declares an empty internal class in the Common.Services namespace.
 */
using EvroLor.Common.Core;
using EvroLor.Utils;

namespace EvroLor.Common.Services
{
    class AuthorisationListMethods
    {
    }
}
