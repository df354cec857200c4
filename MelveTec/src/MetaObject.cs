/*
 * Base for a database schema object that is identified by a string and can be created, compared
 * with its earlier version, updated or deleted against a Database. Dependencies starts empty and
 * callers fill it. IsManaged is true unless a subclass overrides it.
 */
namespace MelveTec
{
  using System.Collections.Generic;
  using System.Runtime;
  using System.Security.Cryptography;

  using Pleasant.Core;

  using Pleasant.Logging;

  using Types;

  public abstract class MetaObject
  {
    public IList<MetaObjectDependency> Dependencies { get { return this._Dependencies; } }
    private IList<MetaObjectDependency> _Dependencies = new List<MetaObjectDependency>();

    public abstract string Identifier { get; }

    public abstract void Create(Database database);
    public abstract bool UpdateRequired(Database database, MetaObject oldObject);
    public abstract void Update(Database database, MetaObject oldObject);
    public abstract void Delete(Database database);

    public virtual bool IsManaged { get { return true; } }
  }
}
