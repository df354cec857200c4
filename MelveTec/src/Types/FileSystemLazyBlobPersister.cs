/*
 * Stores blob contents as files under an absolute data folder, one file per Guid, and reads them
 * back as streams or byte arrays. Files are spread over subfolders named after the first four
 * characters of the Guid.
 */
namespace MelveTec.Types
{
  using System;
  using System.IO;

  using Pleasant.Extensions;

  using Pleasant.DependencyInjection;

  public class FileSystemLazyBlobPersister : ILazyBlobPersister
  {
    #region Implementation of ILazyBlobPersister

    protected internal string DataFolder { get; private set; }

    public FileSystemLazyBlobPersister(string dataFolder)
    {
      // A null, empty or relative folder is rejected, so every stored path is absolute.
      if (string.IsNullOrEmpty(dataFolder))
        throw new ArgumentNullException("dataFolder");

      if (!Path.IsPathRooted(dataFolder))
        throw new ArgumentException("The FileSystemLazyBlobPersister must be provided with an absolute path", "dataFolder");

      this.DataFolder = dataFolder;
    }

    /// <summary>
    /// The default location is a LazyBlobData folder inside the provider's data folder.
    /// </summary>
    public FileSystemLazyBlobPersister(Pleasant.EnvironmentInfo.IDataFolderProvider dataFolderProvider)
      : this(Path.Combine(dataFolderProvider.DataFolder, "LazyBlobData")) { }

    public void SaveStream(Guid id, Stream data)
    {
      if (data == null)
        throw new ArgumentNullException("data");
      if (!data.CanRead)
        throw new ArgumentException("Data stream cannot be read", "data");

      var path = this.PathFromId(id);

      // File.Create replaces any existing file for this id. The source is copied from its current
      // position and is not disposed here.
      using (var file = File.Create(path))
      {
        data.CopyTo(file);
      }
    }

    public Stream CreateStream(Guid identifier)
    {
      // The empty Guid is rejected, and a missing file throws rather than returning null.
      if (identifier == Guid.Empty)
        throw new ArgumentOutOfRangeException("identifier", "LazyBlob identifier cannot be empty Guid.");

      var path = this.PathFromId(identifier);
      if (!File.Exists(path))
        throw new Exception("Unable to locate LazyBlob file with Id " + identifier);

      return File.OpenRead(path);
    }

    public byte[] CreateByteArray(Guid identifier)
    {
      // The file stream is disposed once its bytes are copied.
      using (var stream = this.CreateStream(identifier))
        return stream.CopyToByteArray();
    }
    #endregion

    #region Private Members

    private string PathFromId(Guid id)
    {
      var fileName = id.ToString("D");
      // Example: a Guid formatted with "D" as 3f2504e0-4f89-... is stored under that full name in
      // subfolder "3f25". The subfolder is created on demand, on reads as well as saves.
      var dir = Path.Combine(this.DataFolder, fileName.Substring(0, 4));
      if (!Directory.Exists(dir))
        Directory.CreateDirectory(dir);

      return Path.Combine(dir, fileName);
    }

    #endregion
  }
}
