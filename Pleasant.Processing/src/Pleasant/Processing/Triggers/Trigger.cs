/*
 * Trigger definitions: the richer ITrigger adds a name, description and data type. Two abstract
 * bases implement it; the plain one reports no data type and the generic one reports TData.
 */
using System;

namespace Pleasant.Processing.Triggers
{
  public interface ITrigger : Pleasant.Processing.ITrigger
  {
    string Name { get; }
    string Description { get; }
    Type DataType { get; }
  }

  public abstract class Trigger : ITrigger
  {
    protected Trigger()
    {
    }
    public abstract string Name { get; }
    public abstract string Description { get; }

    public Type DataType
    {
      get { return null; }
    }
  }

  public abstract class Trigger<TData> : ITrigger
  {
    protected Trigger()
    {
    }

    public abstract string Name { get; }
    public abstract string Description { get; }

    public Type DataType
    {
      get { return typeof( TData ); }
    }
  }
}
