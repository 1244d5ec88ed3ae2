using System;

namespace EvroLor.Common.Core
{
    public static class GlobalConstants
    {
        public static ulong ADMIN_ID = 0;

        /// <summary>
        /// These are the keys of EvrolorException.ExceptionData. They must stay distinct, because
        /// Dictionary.Add throws on a repeated key.
        /// </summary>
        public static readonly string ERROR_KEY = "errorKey";
        public static readonly string ERROR_ORG = "orgException";
        public static readonly string ERROR_ORG_MSG = "orgMessage";
        public static readonly string ERROR_PARAM_1 = "errorParam1";
        public static readonly string ERROR_PARAM_2 = "errorParam2";
        public static readonly string ERROR_PARAM_3 = "errorParam3";

        public static readonly string RES_WERT_APPLICATION = "WertApplication";

        public static DateTime DEFAULT_USER_ENTRY_DATE = new DateTime(1900, 01, 01);

        public static int DEFAULT_LANGUAGE_LCID = 1031;

        /// <summary>
        /// wird genutzt in den Datenbank-methoden.
        /// Alle Stored-procedures werden vor ihrer Ausführung auf dem Client mit
        /// Enstsprechenden sql-strings ausgestattet, wenn die Arbeitszeit per SQL berechnet wird.
        /// </summary>
        public static int ARBEITSZEIT_SQL_METHODE
        {
            // This is a property rather than a const, so other assemblies read 500 at run time
            // instead of compiling it in.
            get { return 500; }
        }
    }
}
