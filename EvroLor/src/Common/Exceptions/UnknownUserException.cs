/*
 * Login failure built from a message key; it belongs to the LoginException family and can be
 * restored from serialized data like its base.
 */
using System;
using System.Runtime.Serialization;

namespace EvroLor.Common.Exceptions
{
    [Serializable]
    public class UnknownUserException : LoginException
    {
        public UnknownUserException(string key) : base(key) { }
        public UnknownUserException(string key, Exception inner) : base(key, inner) { }
        protected UnknownUserException(
          SerializationInfo info,
          StreamingContext context) : base(info, context) { }
    }
}
