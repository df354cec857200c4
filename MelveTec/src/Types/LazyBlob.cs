/*
 * Holds binary content identified by a Guid, kept in memory until persisted and read from the
 * registered ILazyBlobPersister afterwards. Blobs built from a stream or an array get a new Guid
 * and stay mutable until they are first read or persisted. The first read copies the content into
 * a private byte array. A lock guards these state changes, and equality and hashing use only Id.
 */
namespace MelveTec.Types
{
  using System;
  using System.IO;

  using Pleasant.Core;

  using Pleasant.Extensions;

  using Pleasant.DependencyInjection;

  public class LazyBlob
  {
    protected internal Guid Id { get; private set; }
    protected Stream TransientStream { get; private set; }
    protected byte[] TransientData { get; private set; }

    private readonly Object _lockObject = new Object();

    /// <summary>
    /// Used for content already stored under this id: with no transient data, IsPersisted is true
    /// and reads go to the persister.
    /// </summary>
    internal LazyBlob(Guid id)
    {
      this.Id = id;
    }

    private LazyBlob()
    {
      this.Id = Guid.NewGuid();
      this.IsMutable = true;
    }

    public LazyBlob(Stream source) : this()
    {
      if (source == null)
        throw new ArgumentNullException("source");
      if (!source.CanRead)
        throw new ArgumentException("Cannot read the source.", "source");

        // The stream is only read later, on first access or on Persist.
        this.TransientStream = source;
    }

    public LazyBlob(byte[] source) : this()
    {
      if (source == null)
        throw new ArgumentNullException("source");

      // The caller's array is kept as it is until the first read or Persist, so changes made to it
      // before then are seen.
      this.TransientData = source;
    }

    public bool IsMutable { get; private set; }

    public bool IsPersisted
    {
      // True once Persist has cleared the transient data, and for blobs created from an id.
      get { return TransientStream == null && TransientData == null; }
    }

    public Stream GetStream()
    {
      if (IsPersisted)
        return Service.Get<ILazyBlobPersister>().CreateStream(this.Id);

      EnsureImmutable();
      return new MemoryStream(this.TransientData, writable: false);
    }

    public byte[] GetByteArray()
    {
      if (IsPersisted)
        return Service.Get<ILazyBlobPersister>().CreateByteArray(this.Id);

      EnsureImmutable();
      // A copy is returned so callers cannot change the snapshot.
      return (byte[])this.TransientData.Clone();
    }

    private void EnsureImmutable()
    {
      lock (_lockObject)
      {
        if (!IsMutable)  // another thread might have already done this.
          return;

        // Reading consumes the stream, so keeping its bytes and dropping it lets later reads
        // repeat. A given array is cloned, so the caller's original no longer affects the blob.
        this.TransientData = this.TransientStream != null ? this.TransientStream.CopyToByteArray() : (byte[])this.TransientData.Clone();
        this.TransientStream = null;
        this.IsMutable = false;
      }
    }

    internal void Persist()
    {
      lock (_lockObject)
      {
        if (IsPersisted)
          throw new Exception(string.Format("LazyBlob {0} has already been persisted.", this.Id));

        // Writes whichever form is held: an unread stream directly, otherwise the byte snapshot
        // wrapped in a stream.
        Service.Get<ILazyBlobPersister>()
          .SaveStream(this.Id, this.TransientStream ?? new MemoryStream(this.TransientData));
        this.TransientStream = null;
        this.TransientData = null;
        this.IsMutable = false;
      }
    }

    public override bool Equals(object that)
    {
      // Two blobs are equal when their Ids match, whatever content they hold.
      return Op.Equals(this, that, x => x.Id);
    }

    public override int GetHashCode()
    {
      return Op.GetHashCode(this.Id);
    }
  }
}
