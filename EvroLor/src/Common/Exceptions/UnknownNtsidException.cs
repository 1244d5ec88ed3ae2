/*
 * Login failure built from a message key; catching LoginException also catches it, and it can be
 * restored from serialized data.
 */
using System;
using System.Runtime.Serialization;

namespace EvroLor.Common.Exceptions
{
    [Serializable]
    public class UnknownNtsidException : LoginException
    {
        public UnknownNtsidException(string key) : base(key) { }
        public UnknownNtsidException(string key, Exception inner) : base(key, inner) { }
        protected UnknownNtsidException(
          SerializationInfo info,
          StreamingContext context) : base(info, context) { }
    }
}
