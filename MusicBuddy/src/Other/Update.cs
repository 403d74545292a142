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
        private static MainWindow mW;

        public static List<string> Patches { get; set; }

        public static string Url { get; set; }

        public static string About { get; set; }

        public static Version UpdateVersion { get; set; }

        public static Version OldVersion { get; set; }

        public static bool FoundUpdate { get; set; }

        public static void Check()
        {
            string str1 = "";
            string str2 = "";
            string str3 = "";
            string filename = Settings.Default.UpdateUrl;
            Version version1 = (Version)null;
            XmlTextReader xmlTextReader = (XmlTextReader)null;
            Update.Patches = new List<string>();
            try
            {
                xmlTextReader = new XmlTextReader(filename);
                // A DTD in the response throws, and it is logged like any other read error.
                xmlTextReader.DtdProcessing = DtdProcessing.Prohibit;
                xmlTextReader.MoveToContent();
                if (xmlTextReader.NodeType == XmlNodeType.Element && xmlTextReader.Name == "appinfo")
                {
                    // Text nodes are routed by the name of the last element opened, so nesting is
                    // ignored.
                    while (xmlTextReader.Read())
                    {
                        if (xmlTextReader.NodeType == XmlNodeType.Element)
                        {
                            str3 = xmlTextReader.Name;
                        }
                        else
                        {
                            if (xmlTextReader.NodeType == XmlNodeType.Text && xmlTextReader.HasValue)
                            {
                                switch (str3)
                                {
                                    case "version":
                                        version1 = new Version(xmlTextReader.Value);
                                        continue;
                                    case "url":
                                        str1 = xmlTextReader.Value;
                                        continue;
                                    case "about":
                                        str2 = xmlTextReader.Value;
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
                xmlTextReader?.Close();
            }
            Version version2 = Assembly.GetExecutingAssembly().GetName().Version;
            if (version2.CompareTo(version1) < 0)
            {
                Update.OldVersion = version2;
                Update.UpdateVersion = version1;
                Update.About = str2;
                Update.Url = str1;
                Update.FoundUpdate = true;
            }
            else
                Update.FoundUpdate = false;
        }
    }
}
