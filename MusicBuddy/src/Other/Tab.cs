/*
 * A fixed record of a name, a native handle and an index, all set once by the constructor.
 */
using System;

namespace MusicBuddy.Other
{
    internal class Tab
    {
        public string name { get; private set; }

        public IntPtr handle { get; private set; }

        public int index { get; private set; }

        public Tab(string newName, IntPtr newHandle, int newIndex)
        {
            this.name = newName;
            this.handle = newHandle;
            this.index = newIndex;
        }
    }
}
