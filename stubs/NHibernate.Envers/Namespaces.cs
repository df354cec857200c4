// Stands in for NHibernate.Envers (not served): namespaces that callers import with `using` but take
// no type from. A namespace exists only with a type in it, so each holds an empty internal one.
namespace NHibernate.Envers.Configuration.Attributes { internal static class NamespaceMarker { } }
namespace NHibernate.Envers.Configuration.Fluent { internal static class NamespaceMarker { } }
namespace NHibernate.Envers.Mapping { internal static class NamespaceMarker { } }
namespace NHibernate.Envers.Mapping.Settings { internal static class NamespaceMarker { } }
namespace NHibernate.Envers.Exceptions { internal static class NamespaceMarker { } }
