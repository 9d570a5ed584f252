using System;
using System.IO;

namespace System.IO.Compression
{
    /// <summary>
    /// Unpacks the WEBTID package, a zip archive named .exe, over an existing site folder.
    /// </summary>
    public static class Zipper
    {
        /// <summary>Every entry is written below strTargetDir, replacing files already there; throws on failure.</summary>
        public static void UnPack(string strArchive, string strTargetDir)
        {
            string strRoot = Path.GetFullPath(strTargetDir);
            using (ZipArchive archive = ZipFile.OpenRead(strArchive))
            {
                foreach (ZipArchiveEntry entry in archive.Entries)
                {
                    string strDest = Path.GetFullPath(Path.Combine(strRoot, entry.FullName.Replace('\\', '/')));
                    if (!strDest.StartsWith(strRoot, StringComparison.OrdinalIgnoreCase))
                        throw new IOException("Ogiltig sökväg i arkivet: " + entry.FullName);
                    if (entry.Name.Length == 0)
                    {
                        Directory.CreateDirectory(strDest);
                        continue;
                    }
                    Directory.CreateDirectory(Path.GetDirectoryName(strDest));
                    entry.ExtractToFile(strDest, true);
                }
            }
        }
    }
}
