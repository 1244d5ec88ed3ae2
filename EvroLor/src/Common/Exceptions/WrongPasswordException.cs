/*
 * Login failure built from a message key; handlers for LoginException catch it too, and it
 * supports serialization through its base.
 */
using System;
using System.Runtime.Serialization;

namespace EvroLor.Common.Exceptions
{
    [Serializable]
    public class WrongPasswordException : LoginException
    {
        public WrongPasswordException(string key) : base(key) { }
        public WrongPasswordException(string key, Exception inner) : base(key, inner) { }
        protected WrongPasswordException(
          SerializationInfo info,
          StreamingContext context) : base(info, context) { }
    }
}
