/*
 * Root of the log document: the app version plus its entries, newest first.
 */
using System.Collections.Generic;

namespace MusicBuddy.Other
{
    public class MusicBuddyXml
    {
        public string Version { get; set; }

        public List<MusicBuddyError> Errors { get; set; }
    }
}
