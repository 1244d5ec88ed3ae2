/*
 * Checks in the background whether a newer version of the running application is listed in an XML
 * update file. RunUpdateCheck starts a BackgroundWorker whose DoWork first resolves a fixed host
 * name, then reads the entry assembly version and the attributes of the file's Update element,
 * compares the two versions and copies version, info text and link into the public g_s fields.
 * RunWorkerCompleted then raises OnUpdate with the comparison result. If the host lookup fails,
 * the fields and bUpdate keep their previous values, yet OnUpdate still fires.
 */
using System;
using System.Net;
using System.Reflection;
using System.Xml;
using System.Globalization;
using System.ComponentModel;

namespace EvroLor.Common
{
    public class UpdateChecker
    {
        public delegate void UpdateHandler(bool update);
        public event UpdateHandler OnUpdate;

        public string g_sUpdateVersion;
        public string g_sUpdateInfo;
        public string g_sUpdateLink;

        private string productversion;
        private string updateversion;
        private string updateinfo_de;
        private string updateinfo_en;
        private string updatelink;

        private BackgroundWorker bgUpdate;
        private bool bUpdate = false;
        private string updatefile;

        public UpdateChecker(string serverfile)
        {
            updatefile = serverfile;
            bgUpdate = new BackgroundWorker();
            bgUpdate.DoWork += new DoWorkEventHandler(bgUpdate_DoWork);
            bgUpdate.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgUpdate_RunWorkerCompleted);
        }

        public void RunUpdateCheck()
        {
            // The BackgroundWorker is reused, so calling this while a previous check is still
            // running throws InvalidOperationException.
            bgUpdate.RunWorkerAsync();
        }

        void bgUpdate_DoWork(object sender, DoWorkEventArgs e)
        {
            DoUpdateCheck();
        }

        void DoUpdateCheck()
        {
            if (!CheckConnection())
                return;
            GetLocalVersion();
            GetServerVersion();
            bUpdate = CompareVersions();
            g_sUpdateVersion = updateversion;
            // German text is chosen only for UI culture LCID 1031; every other culture, including
            // other German variants, gets the English text.
            if (CultureInfo.CurrentUICulture.LCID == 1031)
                g_sUpdateInfo = updateinfo_de;
            else
                g_sUpdateInfo = updateinfo_en;
            g_sUpdateLink = updatelink;
        }

        void bgUpdate_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            UpdateCheckCompleted();
        }

        protected void UpdateCheckCompleted()
        {
            // Raised from RunWorkerCompleted, which runs on the calling thread's synchronization
            // context when one exists; handlers get false when no newer version was found.
            if (OnUpdate != null)
                OnUpdate(bUpdate);
        }

        void GetLocalVersion()
        {
            // GetEntryAssembly is the assembly that started the process, so the application's
            // version is compared, not this library's.
            productversion = Assembly.GetEntryAssembly().GetName().Version.ToString();
        }

        void GetServerVersion()
        {
            XmlTextReader xmlReader = null;
            // Errors while opening or parsing the update file are swallowed; whatever attributes
            // were read before the error stay set.
            try
            {
                xmlReader = new XmlTextReader(updatefile);
                xmlReader.DtdProcessing = DtdProcessing.Ignore;

                // Parse XML file.  Loop through each "record"
                while (xmlReader.Read())
                {
                    if (xmlReader.NodeType == XmlNodeType.Element)
                    {
                        if (xmlReader.Name == "Update")
                        {
                            int attCount = xmlReader.AttributeCount;
                            for (int i = 0; i < attCount; i++)
                            {
                                xmlReader.MoveToAttribute(i);

                                if (xmlReader.Name.ToLower() == "updateversion")
                                    updateversion = xmlReader.ReadContentAsString();
                                if (xmlReader.Name.ToLower() == "updatelink")
                                    updatelink = xmlReader.ReadContentAsString();
                                if (xmlReader.Name.ToLower() == "updateinfo_de")
                                    updateinfo_de = xmlReader.ReadContentAsString();
                                if (xmlReader.Name.ToLower() == "updateinfo_en")
                                    updateinfo_en = xmlReader.ReadContentAsString();
                            }
                        }
                    }
                }
                xmlReader.Close();
            }
            catch (Exception)
            { }
            finally
            {
                if (xmlReader != null)
                    xmlReader.Close();
            }
        }

        public bool CompareVersions()
        {
            // A missing local or server version counts as no update; a malformed version string
            // makes the Version constructor throw, which ends DoWork before the g_s fields are
            // set.
            if (productversion == null || updateversion == null)
                return false;
            else
            {
                bool isNewer = false;
                Version ver_local = new Version(productversion);
                Version ver_update = new Version(updateversion);
                if (ver_update > ver_local)
                    isNewer = true;
                return isNewer;
            }
        }

        private bool CheckConnection()
        {
            try
            {
                // Only DNS resolution of the fixed host is tested; no connection is opened, and
                // any failure returns false.
                Dns.GetHostEntry(@"www.evrolor.example");
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
