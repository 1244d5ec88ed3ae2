/*
 * Defines the exceptions of the time tracking data layer. The message-based types extend
 * System.Exception directly: authorization, missing database entry, tracking state, and the
 * LoginException family. The abstract EvrolorException carries no text of its own. It stores a
 * message key, up to three string parameters and, if given, the wrapped exception and its message
 * in the ExceptionData dictionary under GlobalConstants keys. FatalException, ApplicationException
 * and SystemException only forward constructor arguments, so callers tell them apart by type
 * alone. Inside this namespace the unqualified names ApplicationException and SystemException
 * resolve to these classes and not to the System types.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Evrolor.Zeiterfassung.Data.Exceptions
{
    /// <summary>
    /// Message-based exception; the protected constructor is the one the runtime formatter calls to
    /// rebuild an instance from SerializationInfo.
    /// </summary>
    [Serializable]
    public class TimeTrackingAuthorizationException : Exception
    {
        public TimeTrackingAuthorizationException() { }
        public TimeTrackingAuthorizationException(string message) : base(message) { }
        public TimeTrackingAuthorizationException(string message, System.Exception inner) : base(message, inner) { }
        protected TimeTrackingAuthorizationException(
          System.Runtime.Serialization.SerializationInfo info,
          System.Runtime.Serialization.StreamingContext context)
            : base(info, context) { }
    }

    /// <summary>
    /// Same message-based pattern as above, with standard serialization support.
    /// </summary>
    [Serializable]
    public class DatabaseEntryNotFoundException : Exception
    {
        public DatabaseEntryNotFoundException() { }
        public DatabaseEntryNotFoundException(string message) : base(message) { }
        public DatabaseEntryNotFoundException(string message, System.Exception inner) : base(message, inner) { }
        protected DatabaseEntryNotFoundException(
          System.Runtime.Serialization.SerializationInfo info,
          System.Runtime.Serialization.StreamingContext context)
            : base(info, context) { }
    }

    /// <summary>
    /// Every overload passes its arguments unchanged to EvrolorException. The overloads that take
    /// an Exception need it non-null, because the base reads its Message.
    /// </summary>
    public class FatalException : EvrolorException
    {
        public FatalException(string key, Exception exception) : base(key, exception)
        {
        }

        public FatalException(string key, Exception exception, string param1) : base(key, exception, param1)
        {
        }

        public FatalException(string key, Exception exception, string param1, string param2) : base(key, exception, param1, param2)
        {
        }

        public FatalException(string key, Exception exception, string param1, string param2, string param3) : base(key, exception, param1, param2, param3)
        {
        }

        public FatalException(string key) : base(key)
        {
        }

        public FatalException(string key, string param1) : base(key, param1)
        {
        }

        public FatalException(string key, string param1, string param2) : base(key, param1, param2)
        {
        }

        public FatalException(string key, string param1, string param2, string param3) : base(key, param1, param2, param3)
        {
        }
    }

    /// <summary>
    /// Common base of the three login failures below, so one catch clause covers UnknownNtsid,
    /// WrongPassword and UnknownUser.
    /// </summary>
    [Serializable]
    public class LoginException : Exception
    {
        public LoginException() { }
        public LoginException(string message) : base(message) { }
        public LoginException(string message, System.Exception inner) : base(message, inner) { }
        protected LoginException(
          System.Runtime.Serialization.SerializationInfo info,
          System.Runtime.Serialization.StreamingContext context)
            : base(info, context) { }
    }

    /// <summary>
    /// Login failure derived from LoginException, so a LoginException handler also catches it.
    /// </summary>
    [Serializable]
    public class UnknownNtsidException : LoginException
    {
        public UnknownNtsidException() { }
        public UnknownNtsidException(string message) : base(message) { }
        public UnknownNtsidException(string message, System.Exception inner) : base(message, inner) { }
        protected UnknownNtsidException(
          System.Runtime.Serialization.SerializationInfo info,
          System.Runtime.Serialization.StreamingContext context)
            : base(info, context) { }
    }

    /// <summary>
    /// Login failure derived from LoginException; catch it before LoginException to handle it
    /// separately.
    /// </summary>
    [Serializable]
    public class WrongPasswordException : LoginException
    {
        public WrongPasswordException() { }
        public WrongPasswordException(string message) : base(message) { }
        public WrongPasswordException(string message, System.Exception inner) : base(message, inner) { }
        protected WrongPasswordException(
          System.Runtime.Serialization.SerializationInfo info,
          System.Runtime.Serialization.StreamingContext context)
            : base(info, context) { }
    }

    /// <summary>
    /// Login failure derived from LoginException, with the same constructors as its siblings.
    /// </summary>
    [Serializable]
    public class UnknownUserException : LoginException
    {
        public UnknownUserException() { }
        public UnknownUserException(string message) : base(message) { }
        public UnknownUserException(string message, System.Exception inner) : base(message, inner) { }
        protected UnknownUserException(
          System.Runtime.Serialization.SerializationInfo info,
          System.Runtime.Serialization.StreamingContext context)
            : base(info, context) { }
    }

    /// <summary>
    /// Message-based exception, independent of the EvrolorException key scheme.
    /// </summary>
    [Serializable]
    public class TimeTrackingStateException : Exception
    {
        public TimeTrackingStateException() { }
        public TimeTrackingStateException(string message) : base(message) { }
        public TimeTrackingStateException(string message, System.Exception inner) : base(message, inner) { }
        protected TimeTrackingStateException(
          System.Runtime.Serialization.SerializationInfo info,
          System.Runtime.Serialization.StreamingContext context)
            : base(info, context) { }
    }

    /// <summary>
    /// The key-only constructors call the parameterless Exception constructor, so Message is the
    /// framework default. The useful content is in ExceptionData.
    /// </summary>
    public abstract class EvrolorException : Exception
    {
        /// <summary>
        /// Public setter: assigning a new dictionary discards the entries the constructor added.
        /// </summary>
        public Dictionary<string, object> ExceptionData
        {
            get { return _exceptionData; }
            set { _exceptionData = value; }
        }
        /// <summary>
        /// The field initializer runs before any constructor body, so the Add calls below always
        /// find a dictionary.
        /// </summary>
        Dictionary<string, object> _exceptionData = new Dictionary<string, object>();

        /// <summary>
        /// The wrapped exception becomes both InnerException and the source of Message. If
        /// exception is null, reading exception.Message throws NullReferenceException before the
        /// body runs.
        /// </summary>
        public EvrolorException(string key, Exception exception) : base(exception.Message, exception)
        {
            // A null key is skipped, so ERROR_KEY may be missing entirely; readers should not
            // index it without checking.
            if (key != null)
            {
                ExceptionData.Add(EvroLor.Common.Core.GlobalConstants.ERROR_KEY, key);
            }
            // Keeps the original exception object and its message text as separate entries.
            ExceptionData.Add(EvroLor.Common.Core.GlobalConstants.ERROR_ORG, exception);
            ExceptionData.Add(EvroLor.Common.Core.GlobalConstants.ERROR_ORG_MSG, exception.Message);
        }
        /// <summary>
        /// param1 is added even when null; Dictionary accepts null values, and only the keys have
        /// to be distinct.
        /// </summary>
        public EvrolorException(string key, Exception exception, string param1) : base(exception.Message, exception)
        {
            if (key != null)
            {
                ExceptionData.Add(EvroLor.Common.Core.GlobalConstants.ERROR_KEY, key);
            }
            ExceptionData.Add(EvroLor.Common.Core.GlobalConstants.ERROR_ORG, exception);
            ExceptionData.Add(EvroLor.Common.Core.GlobalConstants.ERROR_ORG_MSG, exception.Message);
            ExceptionData.Add(EvroLor.Common.Core.GlobalConstants.ERROR_PARAM_1, param1);
        }
        /// <summary>
        /// Same as the one-parameter form, plus ERROR_PARAM_2.
        /// </summary>
        public EvrolorException(string key, Exception exception, string param1, string param2) : base(exception.Message, exception)
        {
            if (key != null)
            {
                ExceptionData.Add(EvroLor.Common.Core.GlobalConstants.ERROR_KEY, key);
            }
            ExceptionData.Add(EvroLor.Common.Core.GlobalConstants.ERROR_ORG, exception);
            ExceptionData.Add(EvroLor.Common.Core.GlobalConstants.ERROR_ORG_MSG, exception.Message);
            ExceptionData.Add(EvroLor.Common.Core.GlobalConstants.ERROR_PARAM_1, param1);
            ExceptionData.Add(EvroLor.Common.Core.GlobalConstants.ERROR_PARAM_2, param2);
        }
        /// <summary>
        /// Same as the two-parameter form, plus ERROR_PARAM_3.
        /// </summary>
        public EvrolorException(string key, Exception exception, string param1, string param2, string param3) : base(exception.Message, exception)
        {
            if (key != null)
            {
                ExceptionData.Add(EvroLor.Common.Core.GlobalConstants.ERROR_KEY, key);
            }
            ExceptionData.Add(EvroLor.Common.Core.GlobalConstants.ERROR_ORG, exception);
            ExceptionData.Add(EvroLor.Common.Core.GlobalConstants.ERROR_ORG_MSG, exception.Message);
            ExceptionData.Add(EvroLor.Common.Core.GlobalConstants.ERROR_PARAM_1, param1);
            ExceptionData.Add(EvroLor.Common.Core.GlobalConstants.ERROR_PARAM_2, param2);
            ExceptionData.Add(EvroLor.Common.Core.GlobalConstants.ERROR_PARAM_3, param3);
        }

        /// <summary>
        /// Unlike the wrapping overloads, there is no null check here: a null key is stored as a
        /// null value under ERROR_KEY.
        /// </summary>
        public EvrolorException(string key)
        {
            ExceptionData.Add(EvroLor.Common.Core.GlobalConstants.ERROR_KEY, key);
        }
        /// <summary>
        /// Key plus one parameter, with no wrapped exception, so ERROR_ORG and ERROR_ORG_MSG are
        /// absent.
        /// </summary>
        public EvrolorException(string key, string param1)
        {
            ExceptionData.Add(EvroLor.Common.Core.GlobalConstants.ERROR_KEY, key);
            ExceptionData.Add(EvroLor.Common.Core.GlobalConstants.ERROR_PARAM_1, param1);
        }
        /// <summary>
        /// Key plus two parameters; null parameters are stored as null values.
        /// </summary>
        public EvrolorException(string key, string param1, string param2)
        {
            ExceptionData.Add(EvroLor.Common.Core.GlobalConstants.ERROR_KEY, key);
            ExceptionData.Add(EvroLor.Common.Core.GlobalConstants.ERROR_PARAM_1, param1);
            ExceptionData.Add(EvroLor.Common.Core.GlobalConstants.ERROR_PARAM_2, param2);
        }
        /// <summary>
        /// Key plus three parameters; this is the largest parameter set the class supports.
        /// </summary>
        public EvrolorException(string key, string param1, string param2, string param3)
        {
            ExceptionData.Add(EvroLor.Common.Core.GlobalConstants.ERROR_KEY, key);
            ExceptionData.Add(EvroLor.Common.Core.GlobalConstants.ERROR_PARAM_1, param1);
            ExceptionData.Add(EvroLor.Common.Core.GlobalConstants.ERROR_PARAM_2, param2);
            ExceptionData.Add(EvroLor.Common.Core.GlobalConstants.ERROR_PARAM_3, param3);
        }
    }

    /// <summary>
    /// Only forwards to EvrolorException. Code in this namespace that means
    /// System.ApplicationException must qualify the name.
    /// </summary>
    public class ApplicationException : EvrolorException
    {
        public ApplicationException(string key, Exception exception) : base(key, exception)
        {
        }

        public ApplicationException(string key, Exception exception, string param1) : base(key, exception, param1)
        {
        }

        public ApplicationException(string key, Exception exception, string param1, string param2) : base(key, exception, param1, param2)
        {
        }

        public ApplicationException(string key, Exception exception, string param1, string param2, string param3) : base(key, exception, param1, param2, param3)
        {
        }

        public ApplicationException(string key) : base(key)
        {
        }

        public ApplicationException(string key, string param1) : base(key, param1)
        {
        }

        public ApplicationException(string key, string param1, string param2) : base(key, param1, param2)
        {
        }

        public ApplicationException(string key, string param1, string param2, string param3) : base(key, param1, param2, param3)
        {
        }
    }

    /// <summary>
    /// Only forwards to EvrolorException. Code in this namespace that means System.SystemException
    /// must qualify the name.
    /// </summary>
    public class SystemException : EvrolorException
    {
        public SystemException(string key, Exception exception) : base(key, exception)
        {
        }

        public SystemException(string key, Exception exception, string param1) : base(key, exception, param1)
        {
        }

        public SystemException(string key, Exception exception, string param1, string param2) : base(key, exception, param1, param2)
        {
        }

        public SystemException(string key, Exception exception, string param1, string param2, string param3) : base(key, exception, param1, param2, param3)
        {
        }

        public SystemException(string key) : base(key)
        {
        }

        public SystemException(string key, string param1) : base(key, param1)
        {
        }

        public SystemException(string key, string param1, string param2) : base(key, param1, param2)
        {
        }

        public SystemException(string key, string param1, string param2, string param3) : base(key, param1, param2, param3)
        {
        }
    }
}
