/*
 * Value type recording a recently used project's name, path and date.
 */
using System;

namespace QuameTix
{
    public struct RecentProject
    {
        public string Name { get; set; }
        public string Path { get; set; }
        public DateTime Date { get; set; }

    }
}
