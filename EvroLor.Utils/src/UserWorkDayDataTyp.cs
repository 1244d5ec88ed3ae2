/*
 * Kinds of per-day work data, explicitly numbered from 0 to 3.
 */
namespace EvroLor.Utils
{
        public enum UserWorkDayDataTyp
        {
            UMAndHistWoktTime = 0,
            /// <summary>
            /// Umplaner Arbeitszeit
            /// </summary>
            UMWorkTime = 1,
            HistTime = 2,
            UrlaubsTeilAbzug = 3
        }
}
