using System.Collections.Generic;
using System.IO;

namespace TelneRo
{
    /// <summary>
    /// Reads text files and folder listings into lists.
    /// </summary>
    public static class FendatraFile
    {
        /// <summary>
        /// The lines of the file in order, or null when it cannot be read.
        /// </summary>
        public static List<string> FileToList(string FileName)
        {
            try
            {
                return new List<string>(File.ReadAllLines(FileName));
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// The files of Dir that match Filter, sorted by name, with their names alone when
        /// NameOnly is true. A missing folder gives an empty list.
        /// </summary>
        public static List<string> DirToList(string Dir, string Filter, bool NameOnly)
        {
            List<string> List = new List<string>();
            if (!Directory.Exists(Dir))
                return List;
            foreach (string FileName in Directory.GetFiles(Dir, Filter))
                List.Add(NameOnly ? Path.GetFileName(FileName) : FileName);
            List.Sort(System.StringComparer.Ordinal);
            return List;
        }
    }
}
