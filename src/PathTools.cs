using System.IO;

namespace Thorlabs.TELDEVIA.SolneNo
{
    /// <summary>
    /// Path text for status lines.
    /// </summary>
    public static class PathTools
    {
        /// <summary>
        /// "header file name" on the first line and the folder on the second.
        /// </summary>
        public static string CreateTwoLineSavePath(string header, string path)
        {
            string fileName = Path.GetFileName(path);
            string folder = Path.GetDirectoryName(path);
            return (string.IsNullOrEmpty(header) ? fileName : header + " " + fileName) + "\n" + folder;
        }
    }
}
