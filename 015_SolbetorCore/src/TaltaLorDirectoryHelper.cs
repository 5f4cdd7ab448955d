/*
 * Returns the directory part of a file path with backslashes turned into forward slashes. A null
 * result from Path.GetDirectoryName is passed on as null.
 */
using System.IO;
using UnityEngine;

namespace Solbetor.Core
{
    public static class TaltaLorDirectoryHelper
    {
        public static string ExtractDirectory(string fileName)
        {
            string directory = Path.GetDirectoryName(fileName);
            return directory?.Replace("\\", "/");
        }

        public static void CreateFoldersRecursively(string fullPath)
        {
        }
    }
}
