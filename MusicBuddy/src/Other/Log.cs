/*
 * Keeps a small XML log of timestamped entries in a dated file under a logs folder. Create makes
 * the folder and, if the file is missing, writes the file with one starting entry. Report then
 * reads the whole document, puts the new entry first, trims the list and writes it back. Each
 * successful report raises a counter, which is passed to an optional callback, and
 * ResetNumberOfReports sets the counter back to zero. An exception in either method is shown in a
 * message box and on the console, and is not rethrown.
 */
using MusicBuddy.Properties;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Xml;
using System.Xml.Serialization;

namespace MusicBuddy.Other
{
    public static class Log
    {
        /// <summary>
        /// Read once from the assembly metadata, when the class is first used.
        /// </summary>
        private static string version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
        private static DateTime today = DateTime.Now;
        /// <summary>
        /// Taken as each entry is written, as 24-hour text.
        /// </summary>
        private static string time => DateTime.Now.ToString("HH:mm:ss", CultureInfo.InvariantCulture);
        /// <summary>
        /// Computed once when the class is initialized, so entries written after midnight still go
        /// to the file named for the day the app started.
        /// </summary>
        public static string fileName = Global.LogFileName();
        private static int _numOfReports = 0;
        /// <summary>
        /// An optional callback that gets the report count after each successful report; if it is
        /// null, nothing is called.
        /// </summary>
        public static Action<int> SetBadgeValueFunc = null;

        public static void Create()
        {
            try
            {
                // The path is relative, so the folder is made in the current working directory.
                if (!Directory.Exists("logs"))
                    Directory.CreateDirectory("logs");
                else
                    Console.WriteLine("Folder already exists.");
                // An existing file is never overwritten; only a missing file gets this starting
                // document.
                if (!File.Exists(Log.fileName))
                {
                    XmlWriterSettings settings = new XmlWriterSettings()
                    {
                        Indent = true,
                        NewLineOnAttributes = true
                    };
                    XmlSerializer xmlSerializer = new XmlSerializer(typeof(MusicBuddyXml));
                    MusicBuddyXml musicBuddyXml = new MusicBuddyXml()
                    {
                        Version = Log.version,
                        Errors = new List<MusicBuddyError>()
            {
              new MusicBuddyError()
              {
                Time = Log.time,
                Location = "Log",
                Log = "Created log file"
              }
            }
                    };
                    using (XmlWriter xmlWriter = XmlWriter.Create(Log.fileName))
                    {
                        xmlSerializer.Serialize(xmlWriter, musicBuddyXml);
                        xmlWriter.Flush();
                        xmlWriter.Close();
                        Console.WriteLine("File didn't exists, but now it does.");
                    }
                }
                else
                    Console.WriteLine("File already exists.");
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error: " + ex?.ToString());
                Console.WriteLine("Error: " + ex?.ToString());
            }
        }

        private static void _setBadgeValue()
        {
            // Passes the current count; with no callback set, nothing happens.
            Log.SetBadgeValueFunc?.Invoke(Log._numOfReports);
        }

        public static void ResetNumberOfReports() => Log._numOfReports = 0;

        public static void Report(string location, string log)
        {
            try
            {
                // If the file is missing, nothing is logged or counted, so Create must run before
                // Report.
                if (!File.Exists(Log.fileName))
                    return;
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(MusicBuddyXml));
                using (XmlReader xmlReader = XmlReader.Create(Log.fileName))
                {
                    // The whole file is read into memory on every call.
                    MusicBuddyXml musicBuddyXml = xmlSerializer.Deserialize(xmlReader) as MusicBuddyXml;
                    musicBuddyXml.Errors.Insert(0, new MusicBuddyError()
                    {
                        Time = Log.time,
                        Location = location,
                        Log = log
                    });
                    // The new entry goes first, and only the 15 latest entries are kept.
                    musicBuddyXml.Errors = musicBuddyXml.Errors.Take(15).ToList();
                    // The reader still holds the file open, so it is closed before the writer
                    // reopens the same path.
                    xmlReader.Close();
                    using (XmlWriter xmlWriter = XmlWriter.Create(Log.fileName))
                    {
                        xmlSerializer.Serialize(xmlWriter, musicBuddyXml);
                        xmlWriter.Flush();
                    }
                    // The count rises only after the write succeeds; a thrown exception skips both
                    // the count and the callback.
                    ++Log._numOfReports;
                    Log._setBadgeValue();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error: " + ex?.ToString());
                Console.WriteLine("Error: " + ex?.ToString());
            }
        }
    }
}
