/*
 * Fetches an XML update manifest from the UpdateUrl setting and compares its version with the
 * running assembly's. Check clears Patches, reads the manifest's version, url, about and patch
 * texts, then sets FoundUpdate. Read errors are logged but the comparison still runs, using
 * whatever was parsed before the error.
 */
using MusicBuddy.Properties;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;

namespace MusicBuddy.Other
{
    /// <summary>
    /// Fetches the update manifest and records whether its version is newer than this assembly.
    /// </summary>
    public static class Update
    {
        /// <summary>
        /// When null, read errors go to the console instead of the window's log.
        /// </summary>
        private static MainWindow mW;

        public static List<string> Patches { get; set; }

        public static string Url { get; set; }

        public static string About { get; set; }

        /// <summary>
        /// Set only when a newer version is found, so after a check with no update it keeps the
        /// value from an earlier check.
        /// </summary>
        public static Version UpdateVersion { get; set; }

        public static Version OldVersion { get; set; }

        public static bool FoundUpdate { get; set; }

        public static void Check()
        {
            string url = "";
            string about = "";
            string elementName = "";
            string manifestUrl = Settings.Default.UpdateUrl;
            Version updateVersion = null;
            XmlTextReader xmlTextReader = null;
            // Filled even when no update is found, and left partly filled if the read fails
            // midway.
            Update.Patches = new List<string>();
            try
            {
                xmlTextReader = new XmlTextReader(manifestUrl);
                // A DTD in the response throws, and it is logged like any other read error.
                xmlTextReader.DtdProcessing = DtdProcessing.Prohibit;
                // Skips the XML declaration, whitespace and comments to reach the root element. If
                // the root is not appinfo, nothing is read and updateVersion stays null.
                xmlTextReader.MoveToContent();
                if (xmlTextReader.NodeType == XmlNodeType.Element && xmlTextReader.Name == "appinfo")
                {
                    // Text nodes are routed by the name of the last element opened, so nesting is
                    // ignored.
                    while (xmlTextReader.Read())
                    {
                        if (xmlTextReader.NodeType == XmlNodeType.Element)
                        {
                            elementName = xmlTextReader.Name;
                        }
                        else
                        {
                            if (xmlTextReader.NodeType == XmlNodeType.Text && xmlTextReader.HasValue)
                            {
                                switch (elementName)
                                {
                                    case "version":
                                        // Malformed text such as "1.x" makes the Version
                                        // constructor throw, which the catch below logs.
                                        updateVersion = new Version(xmlTextReader.Value);
                                        continue;
                                    case "url":
                                        url = xmlTextReader.Value;
                                        continue;
                                    case "about":
                                        about = xmlTextReader.Value;
                                        continue;
                                    // Each patch text falls through to be added. Patches is reset
                                    // at the start of every check.
                                    case "patch":
                                        break;
                                    default:
                                        continue;
                                }
                                Update.Patches.Add(xmlTextReader.Value);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Report("Update", ex.Message);
                if (Update.mW != null)
                    Update.mW.UpdateLog("Something went wrong, please check the log!");
                else
                    Console.WriteLine(ex.Message);
            }
            finally
            {
                // Runs on success and on failure, so the manifest connection is closed before the
                // version comparison.
                xmlTextReader?.Close();
            }
            Version currentVersion = Assembly.GetExecutingAssembly().GetName().Version;
            if (currentVersion.CompareTo(updateVersion) < 0)
            {
                Update.OldVersion = currentVersion;
                Update.UpdateVersion = updateVersion;
                Update.About = about;
                Update.Url = url;
                Update.FoundUpdate = true;
            }
            else
                Update.FoundUpdate = false;
        }
    }
}
