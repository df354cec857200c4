// Stands in for Castle ActiveRecord (not served): writes the NHibernate hbm.xml of a root model with
// its subclasses (discriminator or joined), from the attributes on the types' members.
using System;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace Castle.ActiveRecord.Framework.Internal
{
    public class XmlGenerationVisitor
    {
        private static readonly XNamespace Hbm = "urn:nhibernate-mapping-2.2";

        /// <summary>The mapping written by the last CreateXml.</summary>
        public string Xml { get; private set; }

        public void CreateXml(ActiveRecordModel model)
        {
            var root = model.Root;
            var cls = ClassElement("class", root);
            var pk = root.Members.Select(p => new { p, a = p.GetCustomAttribute<PrimaryKeyAttribute>(false) }).FirstOrDefault(x => x.a != null);
            if (pk != null)
            {
                cls.Add(new XElement(Hbm + "id",
                    Attr("name", pk.p.Name), Attr("column", pk.a.Column ?? pk.p.Name), Attr("type", pk.a.ColumnType),
                    Attr("access", Access(pk.p, pk.a.Access, null)),
                    new XElement(Hbm + "generator", Attr("class", Generator(pk.a.Generator)))));
            }
            if (root.ActiveRecordAtt.DiscriminatorColumn != null)
            {
                cls.Add(new XElement(Hbm + "discriminator",
                    Attr("column", root.ActiveRecordAtt.DiscriminatorColumn), Attr("type", root.ActiveRecordAtt.DiscriminatorType)));
            }
            AddMembers(cls, root);
            Xml = new XDocument(new XElement(Hbm + "hibernate-mapping", cls)).ToString();
        }

        internal static bool IsMapped(PropertyInfo property)
        {
            return property.IsDefined(typeof(PropertyAttribute), false) || property.IsDefined(typeof(PrimaryKeyAttribute), false)
                || property.IsDefined(typeof(BelongsToAttribute), false) || property.IsDefined(typeof(RelationAttribute), false)
                || property.IsDefined(typeof(VersionAttribute), false) || property.IsDefined(typeof(JoinedKeyAttribute), false)
                || property.IsDefined(typeof(NestedAttribute), false);
        }

        private static XElement ClassElement(string kind, ActiveRecordModel model)
        {
            var att = model.ActiveRecordAtt;
            return new XElement(Hbm + kind,
                Attr("name", TypeName(model.Type)),
                Attr("table", kind == "subclass" ? null : att.Table ?? model.Type.Name),
                Attr("discriminator-value", kind == "joined-subclass" ? null : att.DiscriminatorValue),
                Attr("lazy", att.Lazy ? "true" : "false"));
        }

        /// <summary>
        /// Adds the version, properties, many-to-ones and collections of the model, then its
        /// subclasses; the id and the joined key are written by the caller.
        /// </summary>
        private static void AddMembers(XElement element, ActiveRecordModel model)
        {
            foreach (var p in model.Members.Where(m => m.IsDefined(typeof(VersionAttribute), false)))
            {
                var a = p.GetCustomAttribute<VersionAttribute>(false);
                element.Add(new XElement(Hbm + "version", Attr("name", p.Name), Attr("column", a.Column ?? p.Name),
                    Attr("type", a.Type), Attr("access", Access(p, a.Access, null))));
            }
            foreach (var p in model.Members)
            {
                AddProperty(element, p);
                var nested = p.GetCustomAttribute<NestedAttribute>(false);
                if (nested != null)
                {
                    var type = nested.MapType ?? p.PropertyType;
                    var component = new XElement(Hbm + "component",
                        Attr("name", p.Name), Attr("class", TypeName(type)), Attr("access", Access(p, nested.Access, null)));
                    for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                    {
                        foreach (var member in t.GetProperties(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                        {
                            AddProperty(component, member);
                        }
                    }
                    element.Add(component);
                }
                var belongsTo = p.GetCustomAttribute<BelongsToAttribute>(false);
                if (belongsTo != null)
                {
                    element.Add(new XElement(Hbm + "many-to-one",
                        Attr("name", p.Name), Attr("access", Access(p, belongsTo.Access, null)),
                        Attr("class", TypeName(belongsTo.Type ?? p.PropertyType)), Attr("column", belongsTo.Column ?? p.Name),
                        Attr("not-null", belongsTo.NotNull ? "true" : null), Attr("unique-key", belongsTo.UniqueKey),
                        Attr("insert", belongsTo.Insert ? null : "false"), Attr("update", belongsTo.Update ? null : "false"),
                        Attr("cascade", Cascade(belongsTo.Cascade))));
                }
                var relation = p.GetCustomAttribute<RelationAttribute>(false);
                if (relation != null)
                {
                    element.Add(Collection(p, relation));
                }
            }
            foreach (var sub in model.Subclasses)
            {
                if (sub.IsJoinedSubClass)
                {
                    var joined = ClassElement("joined-subclass", sub);
                    var key = sub.Members.Select(m => new { m, a = m.GetCustomAttribute<JoinedKeyAttribute>(false) }).FirstOrDefault(x => x.a != null);
                    var rootId = sub.Root.Members.FirstOrDefault(m => m.IsDefined(typeof(PrimaryKeyAttribute), false));
                    var column = key != null ? key.a.Column ?? key.m.Name : rootId?.GetCustomAttribute<PrimaryKeyAttribute>(false).Column ?? rootId?.Name;
                    joined.Add(new XElement(Hbm + "key", Attr("column", column)));
                    AddMembers(joined, sub);
                    element.Add(joined);
                }
                else
                {
                    var subclass = ClassElement("subclass", sub);
                    AddMembers(subclass, sub);
                    element.Add(subclass);
                }
            }
        }

        private static void AddProperty(XElement element, PropertyInfo p)
        {
            var property = p.GetCustomAttribute<PropertyAttribute>(false);
            if (property != null)
            {
                element.Add(new XElement(Hbm + "property",
                    Attr("name", p.Name), Attr("access", Access(p, property.Access, null)), Attr("type", property.ColumnType),
                    Attr("unique", property.Unique ? "true" : null), Attr("optimistic-lock", property.OptimisticLock ? null : "false"),
                    new XElement(Hbm + "column", Attr("name", property.Column ?? p.Name), Attr("not-null", property.NotNull ? "true" : null),
                        Attr("unique-key", property.UniqueKey), Attr("index", property.Index), Attr("default", property.Default))));
            }
        }

        private static XElement Collection(PropertyInfo p, RelationAttribute a)
        {
            var manyToMany = a as HasAndBelongsToManyAttribute;
            var kind = a.RelationType == RelationType.IdBag ? "idbag" : a.RelationType == RelationType.List ? "list" : a.RelationType == RelationType.Set ? "set" : "bag";
            var collection = new XElement(Hbm + kind,
                Attr("name", p.Name), Attr("access", Access(p, a.Access, a.CustomAccess)), Attr("table", manyToMany == null ? null : a.Table),
                Attr("lazy", a.Lazy ? "true" : "false"), Attr("inverse", a.Inverse ? "true" : null), Attr("cascade", Cascade(a.Cascade)),
                Attr("optimistic-lock", a.OptimisticLock ? null : "false"),
                Attr("collection-type", a.CollectionType == null ? null : TypeName(a.CollectionType)));
            var id = p.GetCustomAttribute<CollectionIDAttribute>(false);
            if (kind == "idbag" && id != null)
            {
                collection.Add(new XElement(Hbm + "collection-id", Attr("column", id.Column), Attr("type", id.ColumnType),
                    new XElement(Hbm + "generator", Attr("class", id.Generator == CollectionIDType.GuidComb ? "guid.comb" : "guid"))));
            }
            // With no ColumnKey the key gets no column here; Castle fills it in from the element
            // type's BelongsTo back to this type.
            collection.Add(new XElement(Hbm + "key", Attr("column", a.ColumnKey)));
            if (kind == "list")
            {
                collection.Add(new XElement(Hbm + "index", Attr("column", a.Index)));
            }
            collection.Add(manyToMany != null
                ? new XElement(Hbm + "many-to-many", Attr("class", TypeName(a.MapType)), Attr("column", manyToMany.ColumnRef))
                : new XElement(Hbm + "one-to-many", Attr("class", TypeName(a.MapType ?? p.PropertyType.GetGenericArguments().Single()))));
            return collection;
        }

        /// <summary>
        /// The NHibernate access strategy. Field and no-setter access name a field convention; the
        /// generated entities do not always keep to the one their attribute names, so the field is
        /// looked up by that convention first and then by NHibernate's other ones.
        /// </summary>
        internal static string Access(PropertyInfo p, PropertyAccess access, string customAccess)
        {
            if (customAccess != null)
            {
                return customAccess;
            }
            string prefix;
            string[] naming;
            switch (access)
            {
                case PropertyAccess.Property:
                case PropertyAccess.PropertyOrField:
                    return null;
                case PropertyAccess.FieldLowercaseUnderscore:
                    prefix = "field"; naming = new[] { "lowercase-underscore" }; break;
                case PropertyAccess.FieldCamelcase:
                case PropertyAccess.StrictCamelCaseField:
                    prefix = "field"; naming = new[] { "camelcase" }; break;
                case PropertyAccess.AlwaysValid:
                    prefix = "field"; naming = new[] { "pascalcase-underscore" }; break;
                case PropertyAccess.NosetterCamelcase:
                case PropertyAccess.NosetterLowerCamelcaseField:
                    prefix = "nosetter"; naming = new[] { "camelcase" }; break;
                case PropertyAccess.NosetterCamelcaseUnderscore:
                    prefix = "nosetter"; naming = new[] { "camelcase-underscore" }; break;
                default:
                    prefix = "field"; naming = new[] { "camelcase-underscore" }; break;
            }
            // Castle writes the named convention as it stands; looking for a field that fits the
            // other conventions happens only here.
            var found = naming.Concat(FieldNames.Keys).FirstOrDefault(n => HasField(p.DeclaringType, FieldNames[n](p.Name)));
            return prefix + "." + (found ?? naming[0]);
        }

        private static readonly System.Collections.Generic.Dictionary<string, Func<string, string>> FieldNames = new System.Collections.Generic.Dictionary<string, Func<string, string>>
        {
            { "camelcase-underscore", n => "_" + Camel(n) },
            { "camelcase", Camel },
            { "lowercase-underscore", n => "_" + n.ToLowerInvariant() },
            { "lowercase", n => n.ToLowerInvariant() },
            { "pascalcase-underscore", n => "_" + n },
            { "pascalcase-m-underscore", n => "m_" + n },
            { "camelcase-m-underscore", n => "m_" + Camel(n) },
        };

        private static string Camel(string name)
        {
            return char.ToLowerInvariant(name[0]) + name.Substring(1);
        }

        private static bool HasField(Type type, string name)
        {
            for (; type != null; type = type.BaseType)
            {
                if (type.GetField(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null)
                {
                    return true;
                }
            }
            return false;
        }

        private static string Generator(PrimaryKeyType type)
        {
            return type == PrimaryKeyType.GuidComb ? "guid.comb" : type == PrimaryKeyType.Assigned ? "assigned" : "native";
        }

        /// <summary>AllDeleteOrphan becomes "all-delete-orphan"; None leaves the default.</summary>
        private static string Cascade(Enum cascade)
        {
            var name = cascade.ToString();
            return name == "None" ? null : Regex.Replace(name, "(?<=[a-z])([A-Z])", "-$1").ToLowerInvariant();
        }

        private static string TypeName(Type type)
        {
            return type.IsGenericType ? type.AssemblyQualifiedName : type.FullName + ", " + type.Assembly.GetName().Name;
        }

        private static XAttribute Attr(string name, string value)
        {
            return value == null ? null : new XAttribute(name, value);
        }
    }
}
