using System;
using System.IO;
using System.IO.Compression;

namespace CyneTra
{
    /// <summary>
    /// Writes zip files (used to pack rotated logs), handing on to System.IO.Compression.
    /// </summary>
    public class ZipStorer : IDisposable
    {
        public enum Compression
        {
            Store,
            Deflate
        }

        private readonly ZipArchive archive;

        private ZipStorer(ZipArchive archive)
        {
            this.archive = archive;
        }

        /// <summary>
        /// Creates (or overwrites) the zip file. The comment is not stored.
        /// </summary>
        public static ZipStorer Create(string zipFileName, string comment)
        {
            return new ZipStorer(new ZipArchive(new FileStream(zipFileName, FileMode.Create, FileAccess.ReadWrite), ZipArchiveMode.Create));
        }

        public void AddFile(Compression method, string pathName, string fileNameInZip, string comment)
        {
            archive.CreateEntryFromFile(pathName, fileNameInZip,
                                        method == Compression.Store ? CompressionLevel.NoCompression : CompressionLevel.Optimal);
        }

        public void Dispose()
        {
            archive.Dispose();
        }
    }
}
