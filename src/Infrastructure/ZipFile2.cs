/*
 * Unpacks a zip archive into a folder and skips any entry whose resolved path falls outside that
 * folder.
 */
using System;
using System.IO;
using System.IO.Compression;

namespace TaltaVik.Infrastructure
{
    internal static class ZipFile2
    {
        public static void UnzipFile(string zipPath, string extractPath)
        {
            using (var archive = ZipFile.OpenRead(zipPath))
            {
                var destinationRoot = Path.GetFullPath(extractPath);
                // The trailing separator stops a sibling folder from passing the prefix check; for
                // example, root "C:\out" must not match "C:\out2\x".
                if (!destinationRoot.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
                    destinationRoot += Path.DirectorySeparatorChar;
                foreach (var entry in archive.Entries)
                {
                    var entryExtractPath = Path.GetFullPath(Path.Combine(extractPath, entry.FullName));
                    // Entries such as "..\evil.txt" resolve outside the root and are skipped
                    // without any error.
                    if (!entryExtractPath.StartsWith(destinationRoot, StringComparison.OrdinalIgnoreCase))
                        continue;
                    // A path with an empty file name comes from an entry that ends in a separator,
                    // so the entry is treated as a directory.
                    if (Path.GetFileName(entryExtractPath).Length == 0)
                    {
                        Directory.CreateDirectory(entryExtractPath);
                    }
                    else
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(entryExtractPath));
                        // The directory is created first so that nested entries can be written,
                        // and existing files are overwritten.
                        entry.ExtractToFile(entryExtractPath, true);
                    }
                }
            }
        }
    }
}
