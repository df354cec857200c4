using System;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace BerryExtract.Data
{
    /// <summary>
    /// A backup made by BlackBerry Desktop Software 7 (*.bbb): a ZIP archive. One that holds an
    /// IPD backup is read through that file, unpacked into a temporary folder that Dispose
    /// removes. Other forms are Unknown.
    /// </summary>
    public class BbbFile : IDisposable
    {
        public enum BbbFileType
        {
            Unknown,
            Ipd7
        }

        private readonly string _folder;

        public BbbFile(string fileName)
        {
            Version = BbbFileType.Unknown;
            DatFileList = new DatFileInfo[0];
            try
            {
                using (var archive = ZipFile.OpenRead(fileName))
                {
                    var ipd = archive.Entries.FirstOrDefault(e => e.FullName.EndsWith(".ipd", StringComparison.OrdinalIgnoreCase));
                    if (ipd == null)
                        return;
                    _folder = Path.Combine(Path.GetTempPath(), "BerryExtract-" + Guid.NewGuid().ToString("N"));
                    Directory.CreateDirectory(_folder);
                    IpdFile = Path.Combine(_folder, "backup.ipd");
                    ipd.ExtractToFile(IpdFile);
                    Version = BbbFileType.Ipd7;
                }
            }
            catch (InvalidDataException)
            {
                // Not a ZIP archive: the type stays Unknown.
            }
        }

        public BbbFileType Version { get; private set; }

        /// <summary>The IPD backup inside an Ipd7 file.</summary>
        public string IpdFile { get; private set; }

        /// <summary>The database files of the archive, with what its manifest tells of them.</summary>
        public DatFileInfo[] DatFileList { get; private set; }

        public void Dispose()
        {
            if (_folder != null && Directory.Exists(_folder))
                Directory.Delete(_folder, true);
        }
    }

    /// <summary>A database file of a *.bbb archive: which database, its id and how many records it holds.</summary>
    public class DatFileInfo
    {
        public BBDatabase DatabaseType { get; set; }
        public int DatabaseId { get; set; }
        public string FileName { get; set; }
        public int RecordCount { get; set; }
    }
}
