/*
 * Compresses or decompresses every file in one folder with gzip. Each file is written beside its
 * source under a name with ".gz" added or removed. Source files are never deleted, and existing
 * targets are overwritten.
 */
using System.Collections.Generic;
using System.Linq;

using System.IO;
using System.IO.Compression;

namespace GARLATOR {
    class GZip {

        public static void Compress(string strPath) {

            DirectoryInfo directorySelected = new DirectoryInfo(strPath);
            
                // GetFiles lists only the top folder; subfolders are not visited.
                foreach (FileInfo fileToCompress in directorySelected.GetFiles())
                {
                    Compress(fileToCompress);
                }
            
        }

        public static void Decompress(string strPath)
        {

            DirectoryInfo directorySelected = new DirectoryInfo(strPath);

            // Only files matching "*.gz" are unpacked.
            foreach (FileInfo fileToDecompress in directorySelected.GetFiles("*.gz"))
                {
                    Decompress(fileToDecompress);
                }
            
        }

        /// <summary>
        /// The source is opened before the hidden and extension check, so even a skipped file must
        /// be readable.
        /// </summary>
        public static void Compress(FileInfo fi)
        {
            // Get the stream of the source file.
            using (FileStream inFile = fi.OpenRead())
            {
                // Prevent compressing hidden and 
                // already compressed files.
                if ((File.GetAttributes(fi.FullName) 
                    & FileAttributes.Hidden) 
                    != FileAttributes.Hidden & fi.Extension != ".gz")
                {
                    // Create the compressed file.
                    using (FileStream outFile =
                                File.Create(fi.FullName  + ".gz"))
                    {
                        // The GZipStream must be disposed before outFile, as the nesting ensures,
                        // so that the gzip trailer is written into the file.
                        using (GZipStream Compress =
                            new GZipStream(outFile,
                            CompressionMode.Compress))
                        {
                            // Copy the source file into 
                            // the compression stream.
                            byte[] buffer = new byte[4096];
                            int numRead;
                            // Reads up to 4096 bytes at a time until Read returns 0 at end of
                            // file.
                            while ((numRead = inFile.Read(buffer, 0, buffer.Length)) != 0)
                            {
                                Compress.Write(buffer, 0, numRead);
                            }
                        }
                    }
                }
            }
        }

        public static void Decompress(FileInfo fi)
        {
            // Get the stream of the source file.
            using (FileStream inFile = fi.OpenRead())
            {
                // Get original file extension, 
                // for example "doc" from report.doc.gz.
                string curFile = fi.FullName;
                // Only the last extension is cut, so "a.gz.gz" becomes "a.gz".
                string origName = curFile.Remove(curFile.Length -
                        fi.Extension.Length);

                //Create the decompressed file.
                using (FileStream outFile = File.Create(origName))
                {
                    using (GZipStream Decompress = new GZipStream(inFile,
                            CompressionMode.Decompress))
                    {
                        // Copy the decompression stream 
                        // into the output file.
                        byte[] buffer = new byte[4096];
                        int numRead;
                        while ((numRead =
                                Decompress.Read(buffer, 0, buffer.Length)) != 0)
                        {
                            outFile.Write(buffer, 0, numRead);
                        }
                    }
                }
            }
        }
    }
}
