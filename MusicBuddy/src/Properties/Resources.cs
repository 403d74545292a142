/*
 * Gives typed access to the program's icon and images, looked up by name through one shared
 * ResourceManager on every property read, so a name the resources lack gives null.
 */
using System.Drawing;
using System.Resources;

namespace MusicBuddy.Properties
{
    /// <summary>
    /// The program's images, listed in Resources.resx.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// typeof(Resources) makes it load the resources named MusicBuddy.Properties.Resources from
        /// this assembly.
        /// </summary>
        private static readonly ResourceManager resourceManager = new ResourceManager(typeof(Resources));

        internal static Icon logo => (Icon)resourceManager.GetObject("logo");

        internal static Bitmap windows => (Bitmap)resourceManager.GetObject("windows");

        internal static Bitmap foobar => (Bitmap)resourceManager.GetObject("foobar");

        internal static Bitmap vlc => (Bitmap)resourceManager.GetObject("vlc");

        internal static Bitmap winamp => (Bitmap)resourceManager.GetObject("winamp");

        internal static Bitmap itunes => (Bitmap)resourceManager.GetObject("itunes");
    }
}
