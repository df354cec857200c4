// Stands in for Castle ActiveRecord (not served): the model of one mapped type, read from its
// attributes, and its place in an inheritance hierarchy.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Castle.ActiveRecord.Framework.Internal
{
    public class ActiveRecordModelCollection : List<ActiveRecordModel>
    {
    }

    public class ActiveRecordModel
    {
        private ActiveRecordModel(Type type)
        {
            Type = type;
            ActiveRecordAtt = type.GetCustomAttribute<ActiveRecordAttribute>(false) ?? new ActiveRecordAttribute();
        }

        public Type Type { get; private set; }

        public ActiveRecordAttribute ActiveRecordAtt { get; private set; }

        /// <summary>The model of the nearest base type that is mapped too; null for a root.</summary>
        public ActiveRecordModel Parent { get; private set; }

        /// <summary>Models whose Parent this is.</summary>
        public IList<ActiveRecordModel> Subclasses { get; } = new List<ActiveRecordModel>();

        /// <summary>A component type: another model's [Nested] member maps it into that model's table.</summary>
        public bool IsNestedType { get; private set; }

        public bool IsJoinedSubClass => Parent != null && IsJoinedHierarchy(Parent);

        public bool IsDiscriminatorSubClass => Parent != null && !IsJoinedSubClass;

        /// <summary>
        /// The mapped members of this model: those declared on its type and on the bases between it
        /// and its parent (or object), the most derived declaration of each name first.
        /// </summary>
        public IList<PropertyInfo> Members { get; } = new List<PropertyInfo>();

        public ActiveRecordModel Root => Parent == null ? this : Parent.Root;

        private static bool IsJoinedHierarchy(ActiveRecordModel model)
        {
            return model.Type.IsDefined(typeof(JoinedBaseAttribute), false) || (model.Parent != null && IsJoinedHierarchy(model.Parent));
        }

        internal static ActiveRecordModelCollection Build(IEnumerable<Type> types)
        {
            var models = new ActiveRecordModelCollection();
            models.AddRange(types.Distinct().Select(t => new ActiveRecordModel(t)));
            var byType = models.ToDictionary(m => m.Type);
            foreach (var model in models)
            {
                var names = new HashSet<string>();
                for (var type = model.Type; type != null && type != typeof(object); type = type.BaseType)
                {
                    ActiveRecordModel parent;
                    if (type != model.Type && byType.TryGetValue(type, out parent))
                    {
                        model.Parent = parent;
                        parent.Subclasses.Add(model);
                        break;
                    }
                    const BindingFlags declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
                    foreach (var property in type.GetProperties(declared))
                    {
                        if (XmlGenerationVisitor.IsMapped(property) && names.Add(property.Name))
                        {
                            model.Members.Add(property);
                        }
                    }
                }
            }
            var nested = models.SelectMany(m => m.Members).Select(p => p.GetCustomAttribute<NestedAttribute>(false))
                .Where(a => a != null).Select(a => a.MapType).ToList();
            foreach (var model in models)
            {
                model.IsNestedType = nested.Contains(model.Type);
            }
            return models;
        }
    }
}
