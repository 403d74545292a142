namespace MusicBuddy.Other
{
    /// <summary>
    /// One log entry. Time holds text.
    /// </summary>
    public class MusicBuddyError
    {
        public string Time { get; set; }

        public string Location { get; set; }

        public string Log { get; set; }
    }
}
