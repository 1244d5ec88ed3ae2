using System;

namespace EvroLor.Utils
{
    /// <summary>
    /// Enumerates the different options for rolling the log files.
    /// </summary>
    public enum RollingStyle
    {
        /// <summary>No log rolling</summary>
        None,
        /// <summary>Roll the log once per application start</summary>
        Once,
        /// <summary>Log size-based rolling</summary>
        Size,
        /// <summary>Date-based rolling</summary>
        Date,
        /// <summary>Log based on a combination of date and size</summary>
        Composite
    }


    /// <summary>
    /// Defines what logging items can be set.
    /// </summary>
    public enum LogSetting
    {
        ///<summary>1. bool - Determines if logging is enabled or not</summary>
        Active,

        ///<summary>2. string - Options: console, file and msgbox, (Default string.Emty, no logging), 
        ///setting the value to file also acquires a second parameter LogFileName</summary>
        LogType,

        /// <summary>3. string - The file name and extennsion. 
        /// Example YourProjectName.log</summary>
        FileName,

        ///<summary>4. string - Options: short, medium, long, full 
        ///(Default string.Empty, no time stamp)</summary>
        LogDateTimeFormat,

        /// <summary>5. Options: None, Once, Size, Date, Composite	</summary>
        RollingStyle,

        /// <summary>The max log file size in bytes. Only valid if RollingStyle = Size or Composite</summary>
        RollingRuleValue,

        /// <summary>Options: 
        /// Off,Fatal,Error,Warn,Info,Debug,All </summary>
        LogLevel
    }


    /// <summary>
    /// Logging levels: 
    /// Off,Fatal,Error,Warn,Info,Debug,All
    /// </summary>
    public enum LogLevel
    {
        /// <summary>No logging</summary>
        Off = 0,

        /// <summary>Critical error that cause a subsystem to terminate</summary>
        Fatal = 2,

        /// <summary>Error that will tolerated. For example, an error caused by a missing response from an external system</summary>
        Error = 4,

        /// <summary>Warning about an invalid operation or setting</summary>
        Warn = 6,

        /// <summary>Informational output indication progress</summary>
        Info = 8,

        /// <summary>Debug messages (use generously)</summary>
        Debug = 10,

        /// <summary>Special level that sets all logging levels to active.</summary>
        All = 12,
    }


    ///<summary>Type of log</summary>
    public enum LogType
    {
        /// <summary>Log to console</summary>
        Console = 1,
        /// <summary>Log to file</summary>
        File = 2,
        /// <summary>Log to a message box</summary>
        MsgBox =3,
    }
}
