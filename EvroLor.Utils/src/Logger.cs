/*
 * A single, lazily created logger whose behaviour depends entirely on an int-keyed table of string
 * settings filled through AddSetting. Each public level method reads the caller's stack frame to
 * get the class name, method name and source line, then passes them to Log. Log checks the Active
 * flag and filters the entry against the configured threshold. It then formats one line with the
 * time and a stopwatch reading, and sends it to a file, the console or a message box, depending on
 * LogType. File output is either appended to the configured path or sent through RollingLog, which
 * picks a suffixed file name from the RollingStyle setting. Exceptions raised inside Log and
 * LogMEM go to AppLogManager.Save and are not rethrown.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace EvroLor.Utils
{
    /// <summary>
    /// Singleton logger
    /// </summary>
    public sealed class Logger
    {
        /// <summary>
        /// Singleton instance
        /// </summary>
        private static volatile Logger instance;
        /// <summary>
        /// Lock object for the double-checked creation in Instance; it is shared by all callers of
        /// the property.
        /// </summary>
        private static object syncRoot = new Object();

        /// <summary>
        /// Private constructor
        /// </summary>
        private Logger() 
        {
        }

        /// <summary>
        /// Get instance
        /// </summary>
        public static Logger Instance
        {
            get
            {
                // This first check runs without the lock, so once the instance exists, later reads
                // skip locking; the field is volatile so other threads see the finished reference.
                if (instance == null)
                {
                    lock (syncRoot)
                    {
                        // A second check inside the lock is needed because another thread may have
                        // created the instance while this one waited, and creating it twice would
                        // discard that thread's defaults.
                        if (instance == null) 
                        {
                            instance = new Logger();

                            // Defaults: logging is off until Active is set to exactly "True", and
                            // the threshold is stored as the number of LogLevel.Error, which
                            // Enum.Parse in Log accepts as well as a name.
                            instance.AddSetting((int)LogSetting.Active, Boolean.FalseString);
                            instance.AddSetting((int)LogSetting.LogLevel, ((int)LogLevel.Error).ToString());
                            instance.AddSetting((int)LogSetting.RollingStyle, RollingStyle.Composite.ToString());
                            // This is the size limit that RollingLog reads for the Size and
                            // Composite styles and compares with the file length in bytes; a value
                            // that does not parse as an int becomes 0.
                            instance.AddSetting((int)LogSetting.RollingRuleValue, "2048000");
                        }
                    }
                }
                return instance;
            }
        }

        /// <summary>
        /// Keys are LogSetting members cast to int, and values are kept as strings that Log
        /// compares against enum names or bool.TrueString.
        /// </summary>
        private Dictionary<int, string> Settings = new Dictionary<int, string>();

        /// <summary>
        /// Stell Logeinstellungen ein
        /// </summary>
        public void AddSetting(int key, string value)
        {
            // Removing before adding makes AddSetting an overwrite, so a later call replaces an
            // earlier value, including the defaults set in Instance.
            if (Settings.ContainsKey(key)) Settings.Remove(key);
            Settings.Add(key, value);
        }
        /// <summary>
        /// Liest die Logeinstellung mit dem Namen key aus
        /// </summary>
        private string GetSetting(int key)
        {
            string result = null;
            // For a missing key, TryGetValue sets result to null, so the caller gets null rather
            // than an exception.
            Settings.TryGetValue(key, out result);
            return result;
        }

        /// <summary>
        /// Schreibt Logeintrag als Info
        /// </summary>
        public void Info(string txt, bool ResetMessurementTime = false)
        {
            System.Diagnostics.StackFrame sf = null;
            // Frame 1 is the method that called Info; true asks for file information, and
            // GetFileLineNumber returns 0 when no symbol data is available.
            sf = new System.Diagnostics.StackFrame(1, true);
            MethodBase mb = sf.GetMethod();
            // The method name comes from MethodBase.ToString. For example, "Void Save(Int32,
            // System.String)" loses two characters, the token after the first space is taken
            // ("Save(Int32,"), and the text before "(" remains: "Save". For "Void Run()" the
            // result is "Run".
            string methodName = mb.ToString().Substring(0, mb.ToString().Length - 2);
            methodName = methodName.Split(' ')[1];
            methodName = methodName.Split('(')[0];
            string[] classArray;
            // Only the last dot-separated segment of the full type name is kept, so
            // "EvroLor.Utils.Track" gives "Track".
            classArray = mb.DeclaringType.ToString().Split('.');
            string className = classArray[classArray.Length - 1];
            int lineNo = sf.GetFileLineNumber();            
            Log(txt, LogLevel.Info, className, methodName, lineNo, ResetMessurementTime);
        }
        /// <summary>
        /// Schreibt Logeintrag als Debug
        /// </summary>
        public void Debug(string txt, bool ResetMessurementTime = false)
        {
            System.Diagnostics.StackFrame sf = null;
            sf = new System.Diagnostics.StackFrame(1, true);
            MethodBase mb = sf.GetMethod();
            string methodName = mb.ToString().Substring(0, mb.ToString().Length - 2);
            methodName = methodName.Split(' ')[1];
            methodName = methodName.Split('(')[0];
            string[] classArray;
            classArray = mb.DeclaringType.ToString().Split('.');
            string className = classArray[classArray.Length - 1];
            int lineNo = sf.GetFileLineNumber();            
            // The frame parsing is the same as in Info; only the level changes. A Debug entry
            // passes only when the threshold is Debug or All.
            Log(txt, LogLevel.Debug, className, methodName, lineNo, ResetMessurementTime);
        }
        /// <summary>
        /// Schreibt Logeintrag als Error
        /// </summary>
        public void Error(string txt, bool ResetMessurementTime = false)
        {
            System.Diagnostics.StackFrame sf = null;
            sf = new System.Diagnostics.StackFrame(1, true);
            MethodBase mb = sf.GetMethod();
            string methodName = mb.ToString().Substring(0, mb.ToString().Length - 2);
            methodName = methodName.Split(' ')[1];
            methodName = methodName.Split('(')[0];
            string[] classArray;
            classArray = mb.DeclaringType.ToString().Split('.');
            string className = classArray[classArray.Length - 1];
            int lineNo = sf.GetFileLineNumber();            
            // An Error entry passes under every threshold except Fatal.
            Log(txt, LogLevel.Error, className, methodName, lineNo, ResetMessurementTime);
        }
        /// <summary>
        /// Schreibt Logeintrag als Warn
        /// </summary>
        public void Warn(string txt, bool ResetMessurementTime = false)
        {
            System.Diagnostics.StackFrame sf = null;
            sf = new System.Diagnostics.StackFrame(1, true);
            MethodBase mb = sf.GetMethod();
            string methodName = mb.ToString().Substring(0, mb.ToString().Length - 2);
            methodName = methodName.Split(' ')[1];
            methodName = methodName.Split('(')[0];
            string[] classArray;
            classArray = mb.DeclaringType.ToString().Split('.');
            string className = classArray[classArray.Length - 1];
            int lineNo = sf.GetFileLineNumber();            
            // A Warn entry passes under the Warn, Debug, Info and All thresholds.
            Log(txt, LogLevel.Warn, className, methodName, lineNo, ResetMessurementTime);
        }
        /// <summary>
        /// Schreibt Logeintrag als Fatal
        /// </summary>
        public void Fatal(string txt, bool ResetMessurementTime = false)
        {
            System.Diagnostics.StackFrame sf = null;
            sf = new System.Diagnostics.StackFrame(1, true);
            MethodBase mb = sf.GetMethod();
            string methodName = mb.ToString().Substring(0, mb.ToString().Length - 2);
            methodName = methodName.Split(' ')[1];
            methodName = methodName.Split('(')[0];
            string[] classArray;
            classArray = mb.DeclaringType.ToString().Split('.');
            string className = classArray[classArray.Length - 1];
            int lineNo = sf.GetFileLineNumber();
            // A Fatal entry passes under every threshold.
            Log(txt, LogLevel.Fatal, className, methodName, lineNo, ResetMessurementTime);            
        }

        /// <summary>
        /// Log-Eintrag schreiben
        /// </summary>
        private void Log(string txt, LogLevel level, string className, string methodName, int line, bool ResetMessurementTime = false)
        {
            try
            {
                bool isActiv = false;
                string activeValue = null;
                Settings.TryGetValue((int)LogSetting.Active, out activeValue);
                // The comparison is ordinal and case-sensitive against "True", so "true" or "1"
                // leaves logging off; if logging is off, nothing else runs, not even the stopwatch
                // reset.
                if (activeValue != null && activeValue.Length > 0 && activeValue.Equals(bool.TrueString))
                {
                    isActiv = true;
                }
                if (isActiv) 
                {
                    // When no LogLevel setting exists, the threshold stays Fatal, so only Fatal
                    // entries would be written.
                    LogLevel logLevel = LogLevel.Fatal;
                    string logLevelValue = ((int)logLevel).ToString();                    
                    if (Settings.TryGetValue((int)LogSetting.LogLevel, out logLevelValue))
                    {
                        // An unknown name or number makes Enum.Parse throw, and the catch below
                        // then reports it through AppLogManager.Save.
                        logLevel = (LogLevel)Enum.Parse(typeof(LogLevel), logLevelValue);
                    }

                    // Each line below tests one possible threshold and lets the entry through if
                    // its level is in that threshold's allowed set. For example, with threshold
                    // Info, Info, Warn, Error and Fatal pass but Debug does not, while threshold
                    // Debug also admits Info.
                    Boolean logIt = false;
                    if (!logIt) logIt = (logLevel == LogLevel.Fatal && level == LogLevel.Fatal);
                    if (!logIt) logIt = (logLevel == LogLevel.Error && ( level == LogLevel.Error || level == LogLevel.Fatal));
                    if (!logIt) logIt = (logLevel == LogLevel.Warn && (level == LogLevel.Warn || level == LogLevel.Error || level == LogLevel.Fatal));
                    if (!logIt) logIt = (logLevel == LogLevel.Debug && (level == LogLevel.Debug || level == LogLevel.Info || level == LogLevel.Warn || level == LogLevel.Error || level == LogLevel.Fatal));
                    if (!logIt) logIt = (logLevel == LogLevel.Info && (level == LogLevel.Info || level == LogLevel.Warn || level == LogLevel.Error || level == LogLevel.Fatal));
                    if (!logIt) logIt = (logLevel == LogLevel.All && (level == LogLevel.Debug || level == LogLevel.Info || level == LogLevel.Warn || level == LogLevel.Error || level == LogLevel.Fatal));

                    // With ResetMessurementTime, the stopwatch is stopped and no elapsed text is
                    // added. The restart further down happens even when the entry was filtered
                    // out, so the next elapsed value counts from this call.
                    if (ResetMessurementTime) sw.Stop();

                    DateTime dt = DateTime.Now;
                    // The default time text is the culture-dependent long time string; a non-empty
                    // LogDateTimeFormat replaces it as a custom DateTime format.
                    string timeDef = dt.ToLongTimeString();
                    string TimeFormatTyp = null;
                    Settings.TryGetValue((int)LogSetting.LogDateTimeFormat, out TimeFormatTyp);
                    if (TimeFormatTyp != null && TimeFormatTyp.Length > 0)
                    {
                        timeDef = dt.ToString(TimeFormatTyp);
                    }

                    string elapsedText = "";
                    if (!ResetMessurementTime)
                    {
                        // The stopwatch is only started by Restart after a reset entry, so elapsed
                        // values are measured from the last entry logged with ResetMessurementTime
                        // true.
                        long ms = sw.ElapsedMilliseconds;
                        elapsedText = " (" + ms.ToString() + " ms)";
                    }
                    // Example result: "14:03:22 (15 ms) ERROR Track.Add:42 - text".
                    string logTxt = timeDef + elapsedText + " " + level.ToString().ToUpper() + " " + className + "." + methodName + ":" + line.ToString() + " - " + txt;

                    //Bei FileLog in Datei schreiben 
                    string LogTypValue = null;
                    // LogType must match an enum name exactly ("File", "Console" or "MsgBox"); any
                    // other value, or a missing one, writes nothing.
                    Settings.TryGetValue((int)LogSetting.LogType, out LogTypValue);
                    if (logIt && LogTypValue != null)
                    {
                        string filenameValue = null;
                        Settings.TryGetValue((int)LogSetting.FileName, out filenameValue);
                        // If LogType is File but FileName is empty, the checks below compare
                        // against Console and MsgBox and fail, so the entry is dropped.
                        if (LogTypValue.Equals(LogType.File.ToString()) && filenameValue != null && filenameValue.Length > 0)
                        {
                            //Testen ob RollingFileLog
                            string rollingStyleValue = null;
                            Settings.TryGetValue((int)LogSetting.RollingStyle, out rollingStyleValue);
                            // Any style other than None goes through RollingLog; since Instance
                            // sets Composite by default, rolling applies unless None is set
                            // explicitly.
                            if (rollingStyleValue != null && !(rollingStyleValue.Equals(RollingStyle.None.ToString())))
                            {
                                RollingLog(rollingStyleValue, filenameValue, logTxt);
                            }
                            else
                            {
                                // AppendText creates the file if it does not exist; AppendLog
                                // closes the writer before the using block disposes it.
                                using (System.IO.StreamWriter logfile = System.IO.File.AppendText(filenameValue))
                                {
                                    AppendLog(logfile, logTxt);
                                }
                            }
                        }
                        else if (LogTypValue.Equals(LogType.Console.ToString()))
                        {
                            Console.WriteLine(logTxt);
                        }
                        else if (LogTypValue.Equals(LogType.MsgBox.ToString()))
                        {
                            ShowMsgBox(logTxt);
                        }
                    }
                    if (ResetMessurementTime) {
                        sw.Restart();
                    }
                }
            }
            catch (Exception exc)
            {
                //Fehler beim logging behandeln
                EvroLor.Utils.Data.BL.AppLogManager.Save(0, exc.Message, exc.StackTrace,exc.InnerException);
            }
        }

        /// <summary>
        /// Schreibt Information zur Speicherverwendung weg
        /// </summary>
        private void LogMEM(string txt)
        {
            // Behaves like Log but has no level threshold and no stopwatch: whenever Active is
            // "True" and LogType is set, the line is written with the process memory in place of
            // the elapsed time.
            try
            {
                bool isActiv = false;
                string activeValue = null;
                Settings.TryGetValue((int)LogSetting.Active, out activeValue);
                if (activeValue != null && activeValue.Length > 0 && activeValue.Equals(bool.TrueString))
                {
                    isActiv = true;
                }
                if (isActiv)
                {
                    DateTime dt = DateTime.Now;
                    string timeDef = dt.ToLongTimeString();
                    string TimeFormatTyp = null;
                    Settings.TryGetValue((int)LogSetting.LogDateTimeFormat, out TimeFormatTyp);
                    if (TimeFormatTyp != null && TimeFormatTyp.Length > 0)
                    {
                        timeDef = dt.ToString(TimeFormatTyp);
                    }

                    // No file information is requested here, so the line carries no source line
                    // number; the frame parsing otherwise matches Info.
                    System.Diagnostics.StackFrame sf = new System.Diagnostics.StackFrame(1);
                    MethodBase mb = sf.GetMethod();
                    string methodName = mb.ToString().Substring(0, mb.ToString().Length - 2);
                    methodName = methodName.Split(' ')[1];
                    methodName = methodName.Split('(')[0];
                    
                    string[] classArray;
                    classArray = mb.DeclaringType.ToString().Split('.');
                    string className = classArray[classArray.Length - 1];
                   
                    var process = System.Diagnostics.Process.GetCurrentProcess();
                    // PrivateMemorySize64 is the private memory of the current process, in bytes.
                    long memoryBytes = process.PrivateMemorySize64;

                    string memory = bytesToMB(memoryBytes).ToString("F2") + " MB";

                    // Example: "14:03:22 52.40 MB   Track.Add - text".
                    string logTxt = timeDef + " " + memory + "   " + className + "." + methodName + " - " + txt;

                    //Bei FileLog in Datei schreiben 
                    string LogTypValue = null;
                    Settings.TryGetValue((int)LogSetting.LogType, out LogTypValue);
                    if (LogTypValue != null)
                    {
                        // A File type with an empty FileName writes nothing, as in Log.
                        if (LogTypValue.Equals(LogType.File.ToString()))
                        {
                            string filenameValue = null;
                            Settings.TryGetValue((int)LogSetting.FileName, out filenameValue);
                            if (filenameValue != null && filenameValue.Length > 0)
                            {
                                //Testen ob RollingFileLog
                                string rollingStyleValue = null;
                                Settings.TryGetValue((int)LogSetting.RollingStyle, out rollingStyleValue);
                                if (rollingStyleValue != null && !(rollingStyleValue.Equals(RollingStyle.None.ToString())))
                                {
                                    RollingLog(rollingStyleValue, filenameValue, logTxt);
                                }
                                else
                                {
                                    using (System.IO.StreamWriter logfile = System.IO.File.AppendText(filenameValue))
                                    {
                                        AppendLog(logfile, logTxt);
                                    }
                                }
                            }
                        }
                        else if (LogTypValue.Equals(LogType.Console.ToString()))
                        {
                            Console.WriteLine(logTxt);
                        }
                        else if (LogTypValue.Equals(LogType.MsgBox.ToString()))
                        {
                            ShowMsgBox(logTxt);
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                //Fehler beim logging behandeln
                EvroLor.Utils.Data.BL.AppLogManager.Save(0, exc.Message, exc.StackTrace,exc.InnerException);
            }
        }

        /// <summary>
        /// Konvertiert bytewerte in MB
        /// </summary>
        private double bytesToMB(long bytes)
        {
            // The value is divided by 1024 × 1024, so 52428800 bytes gives 50, printed as "50.00
            // MB" by the F2 format.
            return Convert.ToDouble(bytes) / 1048576;
        }

        /// <summary>
        /// Zeigt den Logeintrag in einer MessageBox (eigene Methode, damit Log auch ohne WPF läuft)
        /// </summary>
        private void ShowMsgBox(string logTxt)
        {
            // MessageBox.Show is modal, so the logging call waits until the user closes the box.
            System.Windows.MessageBox.Show(logTxt);
        }

        /// <summary>
        /// One stopwatch shared by all entries of the single instance; only Log reads or resets it.
        /// </summary>
        private System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();
        /// <summary>
        /// Dateizusatz für RollingStyle.Once, einmal pro Programmstart
        /// </summary>
        private string onceFileAdd = " " + DateTime.Now.ToString("yyyyMMddHHmmss");
        /// <summary>
        /// Roolendes Log-Schreiben
        /// </summary>

        private void RollingLog(string rollingStyleValue, string filenameValue, string logTxt)
        {
            //Testen ob Logdatei schon bestimmte Grösse ;
            int lastPunkt = filenameValue.LastIndexOf('.');
            // The path is split at its last dot: "app.txt" gives base "app" and extension ".txt",
            // and a name with no dot keeps the whole path as base with ".log" added.
            string filename = filenameValue;
            string fileExt = ".log";
            if (lastPunkt != -1)
            {
                filename = filenameValue.Substring(0, lastPunkt);
                fileExt = filenameValue.Substring(lastPunkt);
            }

            string fileAdd = "";
            // For the Once style, the suffix is fixed when the instance is created, so every entry
            // of one program run goes to "app yyyyMMddHHmmss.log".
            if (rollingStyleValue.Equals(RollingStyle.Once.ToString()))
            {
                fileAdd = onceFileAdd;
            }
            else if (rollingStyleValue.Equals(RollingStyle.Size.ToString()))
            {
                //Testen ob File() ein bestimmte Grösse überschreitet
                string maxFileSizeValue = null;
                Settings.TryGetValue((int)LogSetting.RollingRuleValue, out maxFileSizeValue);
                int maxFileSize = 0;
                // A missing or non-numeric limit leaves maxFileSize at 0.
                int.TryParse(maxFileSizeValue, out maxFileSize); 

                // Files "app 1.log", "app 2.log" and so on are probed in order until one does not
                // exist yet or still has room for this entry.
                int i = 1;
                Boolean searchOnNextFile = true;
                while (searchOnNextFile)
                {
                    fileAdd = " " + i.ToString();
                    string newfileName = System.IO.Path.Combine(filename + fileAdd + fileExt);
                    Boolean newFile = !System.IO.File.Exists(newfileName);
                    if (newFile)
                    {
                        // A missing file is created by writing an empty line, so FileInfo can read
                        // a length and the new file starts with that line.
                        using (System.IO.StreamWriter logfile = System.IO.File.AppendText(newfileName))
                        {
                            AppendLog(logfile, "");
                        }
                    }

                    var fileInfo = new System.IO.FileInfo(newfileName);
                    // The entry's size is estimated at two bytes per character. With a
                    // 100-character entry (200 bytes) and a limit of 2048000, a file of 2047900
                    // bytes would reach 2048100, so the next index is tried. With a limit of 0,
                    // every existing non-empty file fails the check, so each entry opens a new
                    // file.
                    var length = logTxt.Length * 2;  //Da pro Character 2Bytes gross
                    //Eine neue Datei nimmt den Eintrag immer auf
                    if (newFile || fileInfo.Length + length <= maxFileSize)
                    {
                        searchOnNextFile = false;
                    }
                    else
                    {
                        i = i + 1;
                    }
                }
            }
            else if (rollingStyleValue.Equals(RollingStyle.Composite.ToString()))
            {
                //Testen ob File(yyyyMMdd_i)
                string preFileAdd = " " + DateTime.Now.ToString("yyyyMMdd");

                // Composite names files per day, as "app yyyyMMdd_1.log", "app yyyyMMdd_2.log" and
                // so on, with the same size limit.
                string maxFileSizeValue = null;
                Settings.TryGetValue((int)LogSetting.RollingRuleValue, out maxFileSizeValue);
                int maxFileSize = 0;
                int.TryParse(maxFileSizeValue, out maxFileSize); 

                int i = 1;
                Boolean searchOnNextFile = true;
                while (searchOnNextFile)
                {
                    fileAdd = preFileAdd + "_" + i.ToString();
                    string newfileName = System.IO.Path.Combine(filename + fileAdd + fileExt);
                    Boolean newFile = !System.IO.File.Exists(newfileName);
                    if (newFile)
                    {
                        using (System.IO.StreamWriter logfile = System.IO.File.AppendText(newfileName))
                        {
                            AppendLog(logfile, "");
                        }
                    }
                    
                    var fileInfo = new System.IO.FileInfo(newfileName);
                    // Only the current length is compared here, without the new entry, so a file
                    // can end up one entry larger than the limit.
                    if (newFile || fileInfo.Length <= maxFileSize)
                    {
                        searchOnNextFile = false;
                    }
                    else
                    {
                        i = i + 1;
                    }
                }
            }
            else if (rollingStyleValue.Equals(RollingStyle.Date.ToString()))
            {
                // The Date style gives one file per day, "app yyyyMMdd.log", with no size check.
                fileAdd = " " + DateTime.Now.ToString("yyyyMMdd");
            }

            //In den erst gültigen Log schreiben
            using (System.IO.StreamWriter logfile = System.IO.File.AppendText(System.IO.Path.Combine(filename + fileAdd + fileExt)))
            {
                // For an unrecognised style, fileAdd stays empty and the entry goes to base +
                // extension, which is the configured path (with ".log" added if it had no dot).
                AppendLog(logfile, logTxt);
            }
        }

        /// <summary>
        /// Schreibt tatsächlich das Log-File
        /// </summary>
        private void AppendLog(System.IO.StreamWriter logfile, string logTxt)
        {
            // AppendLog closes the writer it receives, so a writer passed in cannot be used again
            // afterwards.
            logfile.WriteLine(logTxt);
            logfile.Flush();
            logfile.Close();
        }
    }
}
