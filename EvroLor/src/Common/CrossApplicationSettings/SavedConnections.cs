/*
 * Keeps database connections as one XML file per connection under the roaming AppData folder, in a
 * "SQL Connections" subfolder of the company folder. The file name without ".xml" is the
 * connection name, and the file holds a Database root with a ConnectionString element whose text
 * goes through Cryptor.Encrypt on saving and Cryptor.Decrypt on loading. Connections lists and
 * decodes every saved file. SaveConnectionInDefaultLocation derives the path from the name and
 * hands it to SaveConnection.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using EvroLor.Common.Core;
using EvroLor.Utils;
using System.Xml;

namespace EvroLor.Common.CrossApplicationSettings
{
    public static class SavedConnections
    {
        private const string COMPANY_NAME = @"EvroLor Solutions";
        private const string FOLDER_NAME = @"SQL Connections";

        /// <summary>
        /// A new DirectoryInfo is built on every access, so each use reads the folder state afresh.
        /// </summary>
        public static DirectoryInfo ConnectionStringLocation
        {
            get
            {
                return new DirectoryInfo(
                    Path.Combine(
                        Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                        COMPANY_NAME,
                        FOLDER_NAME
                    )
                );
            }
        }

        /// <summary>
        /// Returns the Connections information from the default location
        /// Name is the Filename without the file ending
        /// ConnectionString is the DecryptedContent of the ConnectionString Xml Tag
        /// </summary>
        public static IEnumerable<DBConnection> Connections
        {
            get
            {
                // Creates the folder if it is absent, so that enumerating files on a first run
                // finds an empty folder instead of throwing.
                ConnectionStringLocation.Create();

                // The select is deferred: each file is read and decrypted only when the result is
                // enumerated, and again on every enumeration.
                return from fi in ConnectionStringLocation.EnumerateFiles("*.xml")
                       select new DBConnection()
                       {
                           // A file named "Main.xml" yields Name "Main"; a file that cannot be
                           // read still yields an entry, with a null ConnectionString.
                           Name = Path.GetFileNameWithoutExtension(fi.Name),
                           ConnectionString = GetConnStringFromFile(fi)
                       };
            }
        }

        public static string GetConnStringFromFile(FileInfo fi)
        {
            // Returns null when the file cannot be loaded or parsed, when it has no
            // ConnectionString element, when that element is empty, or when decryption throws.
            XmlElement root = null;
            try
            {
                XmlDocument doc = new XmlDocument();
                // With no resolver, Load does not fetch external resources referenced by the file.
                doc.XmlResolver = null;
                doc.Load(fi.FullName);
                root = doc.DocumentElement;
            }
            catch
            {
                return null;
            }
            Cryptor cryptor = new Cryptor();

            string sConnString = null;
            try
            {
                // Only the first ConnectionString element is read; if there is none the indexer
                // returns null, InnerText throws, and the catch leaves the result null.
                string encryptedConnString = root.GetElementsByTagName("ConnectionString")[0].InnerText;
                if (encryptedConnString != null && encryptedConnString.Length != 0)
                    sConnString = cryptor.Decrypt(encryptedConnString);
            }
            catch { Console.WriteLine("ERROR: load ConnectionString"); }
            return sConnString;
        }
        #region Save connection

        public static void SaveConnectionInDefaultLocation(DBConnection conn)
        {
            // A second connection with the same Name overwrites the first one's file.
            ConnectionStringLocation.Create();
            SaveConnection(conn, Path.Combine(ConnectionStringLocation.FullName, conn.Name + ".xml"));
        }

        public static void SaveConnection(DBConnection conn, string path)
        {
            // Create a new XmlDocument    
            XmlDocument doc = new XmlDocument();

            // Create the XML Declaration, and append it to XML document    
            XmlDeclaration dec = doc.CreateXmlDeclaration("1.0", "utf-8", null);
            doc.AppendChild(dec);

            // Create the root element    
            doc.AppendChild(doc.CreateElement("Database"));
            
            // The file is first written holding only the empty root; if Encrypt throws below, this
            // root-only file remains on disk and the exception is rethrown.
            doc.Save(path);
            XmlElement root = doc.DocumentElement;

            Cryptor cryptor = new Cryptor();

            try
            {
                XmlElement connectionStringElement = doc.CreateElement("ConnectionString");
                connectionStringElement.InnerText = cryptor.Encrypt(conn.ConnectionString);
                root.AppendChild(connectionStringElement);
            }
            catch { Console.WriteLine("ERROR: saving ConnectionString"); throw; }
            // Overwrites the file, this time with the encrypted ConnectionString element under the
            // root.
            doc.Save(path);
        }        
        #endregion
    }
}
