/*
 * Base exception for login failures, carrying a message key; the protected constructor restores it
 * from serialized data.
 */
using System;
using System.Runtime.Serialization;

namespace EvroLor.Common.Exceptions
{
    [Serializable]
    public class LoginException : ApplicationException
    {
        public LoginException(string key) : base(key) { }
        public LoginException(string key, Exception inner) : base(key, inner) { }
        protected LoginException(
          SerializationInfo info, 
          StreamingContext context) : base(info, context) { }
    }
}
