using Stimulsoft.Report;

namespace Evrolor.Zeiterfassung.Data
{
    public class Bericht
    {
        /// <summary>
        /// Der Report, der von der DB-Schicht, erzeugt wird
        /// </summary>
        private StiReport _report;
        public Bericht()
        {
        }

        public StiReport Report
        {
            // Creates an empty StiReport on first read, so Report never returns null, even after
            // being set to null.
            get {
                if (_report == null)
                    _report = new StiReport();
                return _report;
            }
            set { _report = value; }
        }
   
        /// <summary>
        /// TRUE: Der Report wird im Viewer gerendert
        /// FALSE: Der Report wird direkt als PDF gespeichert
        /// </summary>      
        public bool previewMode { get; set; }
    }
}
