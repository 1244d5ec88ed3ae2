/*
 * Serializable exception type whose only constructor takes no arguments and sets no message or
 * inner exception.
 */
using System;

namespace EvroLor.Utils
{
    [Serializable()]
    public class AuthorizationException : Exception
    {
        public AuthorizationException()
        {
        }
    }
}
