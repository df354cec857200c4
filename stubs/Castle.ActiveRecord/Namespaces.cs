// Stands in for Castle ActiveRecord (not served): namespaces that callers import with `using` but take
// no type from. A namespace exists only with a type in it, so each holds an empty internal one.
namespace Castle.ActiveRecord.Queries { internal static class NamespaceMarker { } }
namespace Castle.ActiveRecord.Validators.Utilities { internal static class NamespaceMarker { } }
