// Stands in for Castle ActiveRecord (not served): the bases the entities derive from. Sessions come
// from MelveTec's repositories, so the bases carry no members.
namespace Castle.ActiveRecord
{
    public interface IActiveRecordBase { }

    public abstract class ActiveRecordBase : IActiveRecordBase { }

    public abstract class ActiveRecordBase<T> : ActiveRecordBase { }
}
