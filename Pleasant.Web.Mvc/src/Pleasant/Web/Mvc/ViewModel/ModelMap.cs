/*
 * Copies values between view-model properties and a data model in both directions, one property at
 * a time, using a lambda expression over the model for each view-model property. ModelMap declares
 * the untyped Save and Load entry points and PropertyMap pairs one view-model property with its
 * map. ModelMapGeneric casts the model to TModel before calling the typed overloads.
 * ModelMap<TModel> covers plain values, nested view models, view-model collections and measure
 * conversions, ModelMapId stores a referenced entity as its Id, and the static AutoSaveToDataModel
 * and AutoLoadFromDataModel run every PropertyMap that GetFieldMap returns for a view model.
 */
using Pleasant.Core;
using MelveTec;
using Pleasant.Extensions;
using Pleasant.Numeric.Measures;
using Pleasant.Reflection;
using Pleasant.Web.Mvc.ViewModel.Attribute;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace Pleasant.Web.Mvc.ViewModel
{
    public abstract class ModelMap
    {
        internal abstract void Save(VMBaseDynamic viewModel, object model, PropertyInfo property);

        internal abstract void Load(VMBaseDynamic viewModel, object model, PropertyInfo property, bool readOnlyFields);

        /// <summary>
        /// Walks up the base-type chain until it reaches the closed VMBaseDynamic&lt;,&gt; type. A
        /// type with no such ancestor ends with a null type, and reading IsGenericType on it
        /// throws.
        /// </summary>
        protected static Type GetVMBaseType(Type vmType)
        {
            if (vmType.IsGenericType && vmType.GetGenericTypeDefinition() == typeof(VMBaseDynamic<,>))
                return vmType;
            return GetVMBaseType(vmType.BaseType);
        }

        /// <summary>
        /// Returns the second generic argument of the VMBaseDynamic&lt;,&gt; ancestor, so a class
        /// OrderVM : VMBaseDynamic&lt;OrderVM, Order&gt; gives Order.
        /// </summary>
        protected internal static Type GetModelType(Type vmType)
        {
            //VMBaseDynamic<TViewModel, TModel>
            var baseType = GetVMBaseType(vmType);
            var typeParams = baseType.GetGenericArguments();
            return typeParams[1];
        }

        protected internal static bool IsViewModelProperty(PropertyInfo prop)
        {
            return typeof(VMBaseDynamic).IsAssignableFrom(prop.PropertyType);
        }

        /// <summary>
        /// Accepts IList&lt;T&gt;, IEnumerable&lt;T&gt; and T[] when T derives from VMBaseDynamic;
        /// a property typed List&lt;T&gt; is not matched because its generic definition is
        /// List&lt;&gt;.
        /// </summary>
        protected internal static bool IsEnumerableViewModelProperty(PropertyInfo prop)
        {
            return (prop.PropertyType.IsGenericType && (prop.PropertyType.GetGenericTypeDefinition() == typeof(IList<>) || prop.PropertyType.GetGenericTypeDefinition() == typeof(IEnumerable<>)) && typeof(VMBaseDynamic).IsAssignableFrom(prop.PropertyType.GetGenericArguments()[0]))
                   || (prop.PropertyType.IsArray && typeof(VMBaseDynamic).IsAssignableFrom(prop.PropertyType.GetElementType()));
        }

        public class PropertyMap
        {
            public PropertyInfo Property { get; set; }
            public ModelMap Map { get; set; }

            public PropertyMap(PropertyInfo property, ModelMap map)
            {
                Property = property;
                Map = map;
            }

            /// <summary>
            /// Two maps are equal when both their Property and their Map are equal, and GetHashCode
            /// uses the same two values so it stays consistent with Equals.
            /// </summary>
            public override bool Equals(object obj)
            {
                return Op.Equals(this, obj, t => t.Property, t => t.Map);
            }

            public override int GetHashCode()
            {
                return Op.GetHashCode(new object[] { Property, Map });
            }

            public void Save(VMBaseDynamic viewModel, object model)
            {
                Map.Save(viewModel, model, Property);
            }

            public void Load(VMBaseDynamic viewModel, object model, bool readOnlyFields)
            {
                Map.Load(viewModel, model, Property, readOnlyFields);
            }
        }
    }

    public abstract class ModelMapGeneric<TModel> : ModelMap
    {
        protected internal abstract void Save(VMBaseDynamic viewModel, TModel model, PropertyInfo property);

        protected internal abstract void Load(VMBaseDynamic viewModel, TModel model, PropertyInfo property, bool readOnlyFields);

        /// <summary>
        /// The cast makes a model of any type other than TModel throw InvalidCastException before
        /// the typed overload runs.
        /// </summary>
        internal override void Save(VMBaseDynamic viewModel, object model, PropertyInfo property)
        {
            Save(viewModel, (TModel) model, property);
        }

        internal override void Load(VMBaseDynamic viewModel, object model, PropertyInfo property, bool readOnlyFields)
        {
            Load(viewModel, (TModel) model, property, readOnlyFields);
        }
    }

    public partial class ModelMap<TModel> : ModelMapGeneric<TModel>
    {
        /// <summary>
        /// The load, save and query expressions are optional overrides; each public accessor below
        /// falls back to this required default when its override is null.
        /// </summary>
        private readonly Expression<Func<TModel, object>> _defaultExpression;
        private Expression<Func<TModel, object>> _loadExpression;
        private Expression<Func<TModel, object>> _saveExpression;
        private Expression<Func<TModel, object>> _queryExpression;
        private const string _suffix = "Map";

        public Expression<Func<TModel, object>> LoadExpression => _loadExpression ?? _defaultExpression;
        public Expression<Func<TModel, object>> SaveExpression => _saveExpression ?? _defaultExpression;
        public Expression<Func<TModel, object>> QueryExpression => _queryExpression ?? _defaultExpression;

        /// <summary>
        /// Map setup can be chained, e.g. new ModelMap&lt;Order&gt;(o =&gt; o.Customer).Query(o
        /// =&gt; o.Customer.Name) reads and writes Customer but projects only Name in queries.
        /// </summary>
        public ModelMap(Expression<Func<TModel, object>> expression)
        {
            if (expression == null)
                throw new ArgumentNullException("expression");
            _defaultExpression = expression;
        }

        /// <summary>
        /// Used for the query Select statement ONLY.  Returns a limited set of data.
        /// </summary>
        public ModelMap<TModel> Query(Expression<Func<TModel, object>> exp)
        {
            _queryExpression = exp;
            return this;
        }

        /// <summary>
        /// Used for the SaveToModel method on ViewModels, writes the displayed data to the database.
        /// </summary>
        public ModelMap<TModel> Save(Expression<Func<TModel, object>> exp)
        {
            _saveExpression = exp;
            return this;
        }

        /// <summary>
        /// uses for the FromModel method on ViewModels, loads the data to be displayed.  This is useful in situations where you need to load sub data
        /// but it isn't actually displayed or submitted.
        /// </summary>
        public ModelMap<TModel> Load(Expression<Func<TModel, object>> exp)
        {
            _loadExpression = exp;
            return this;
        }

        /// <summary>
        /// Saving stops early for properties marked read-only or NoAutoSave and for save
        /// expressions that RepresentsSettableProperty rejects. Otherwise the view-model value is
        /// written through a setter built from the save expression, after nested view models or
        /// measures are handled.
        /// </summary>
        protected internal override void Save(VMBaseDynamic viewModel, TModel model, PropertyInfo property)
        {
            try
            {
                if (property.GetCustomAttributes(typeof(ReadOnlyAttribute), true).Cast<ReadOnlyAttribute>().Any(a => a.IsReadOnly) ||
                    property.GetCustomAttributes(typeof(NoAutoSaveAttribute), true).Any())
                {
                    return;
                }

                var viewModelValue = property.GetValue(viewModel, null);
                if (!SaveExpression.RepresentsSettableProperty(true))
                    return;
                
                if (IsViewModelProperty(property))
                {
                    if (viewModelValue == null)
                    {
                        // A null nested view model clears the model's target member by invoking
                        // the generated setter with null.
                        LambdaExpression exp = ExpressionBuilder.ConvertPropertyGetterIntoSetter(GetModelType(property.PropertyType), SaveExpression, true);
                        var del = exp.Compile();
                        del.DynamicInvoke(model, null);
                    }
                    else
                    {
                        var value = SaveExpression.Compile().Invoke(model);
                        // When the model has no object at the target yet, the nested view model
                        // builds a new one through its ToModel method and it is assigned.
                        // Otherwise the existing model object is updated in place through
                        // SaveToModel.
                        if (value == null)
                        {
                            var fromModel = viewModelValue.GetType().GetMethod("ToModel");
                            var exp = ExpressionBuilder.ConvertPropertyGetterIntoSetter(GetModelType(property.PropertyType), SaveExpression, true);
                            exp.Compile().DynamicInvoke(model, fromModel.Invoke(viewModelValue, new object[] { }));
                        }
                        else
                        {
                            var toModel = viewModelValue.GetType().GetMethod("SaveToModel");
                            toModel.Invoke(viewModelValue, new[] { value });
                        }
                    }
                    return;
                }

                if (IsEnumerableViewModelProperty(property))
                {
                    if (viewModelValue != null)
                    {
                        var value = SaveExpression.Compile().Invoke(model);
                    }
                    return;
                }

                
                // The save expression's own member type decides the setter type, because the
                // lambda's declared return type is only object.
                var expPropertyType = GetModelPropertyTypeFromExpression(SaveExpression);
                if (property.PropertyType == typeof(double) || property.PropertyType == typeof(double?))
                {
                    // A double on the view model becomes a DoubleMeasure for the model, built with
                    // the measure type's generic argument and, if a DisplayUnitAttribute is
                    // present, the unit that DisplayMap returns for it. A null nullable double is
                    // left as null.
                    if (expPropertyType.IsGenericType &&
                        expPropertyType.GetGenericTypeDefinition() == typeof(DoubleMeasure<>))
                    {
                        if (viewModelValue != null)
                        {
                            var au = property.GetCustomAttributes(true).OfType<DisplayUnitAttribute>().FirstOrDefault();
                            if (au != null)
                            {
                                var unitDynamic = DisplayMap.Instance.GetUnit(au.DisplayUnit);
                                viewModelValue = DoubleMeasureDynamic.Create(expPropertyType.GetGenericArguments()[0],
                                    (double)viewModelValue, unitDynamic);
                            }
                            else
                            {
                                viewModelValue = DoubleMeasureDynamic.Create(expPropertyType.GetGenericArguments()[0],
                                    (double)viewModelValue);
                            }
                        }
                    }
                }
                // Decimal values follow the same wrapping into DecimalMeasure as the double case
                // above.
                if (property.PropertyType == typeof(decimal) || property.PropertyType == typeof(decimal?))
                {
                    if (expPropertyType.IsGenericType &&
                        expPropertyType.GetGenericTypeDefinition() == typeof(DecimalMeasure<>))
                    {
                        if (viewModelValue != null)
                        {
                            var au = property.GetCustomAttributes(true).OfType<DisplayUnitAttribute>().FirstOrDefault();
                            if (au != null)
                            {
                                var unitDynamic = DisplayMap.Instance.GetUnit(au.DisplayUnit);
                                viewModelValue = DecimalMeasureDynamic.Create(expPropertyType.GetGenericArguments()[0],
                                    (decimal)viewModelValue, unitDynamic);
                            }
                            else
                            {
                                viewModelValue = DecimalMeasureDynamic.Create(expPropertyType.GetGenericArguments()[0],
                                    (decimal)viewModelValue);
                            }
                        }
                    }
                }

                LambdaExpression newValueExp = ExpressionBuilder.ConvertPropertyGetterIntoSetter(expPropertyType, SaveExpression, true);
                newValueExp.Compile().DynamicInvoke(model, viewModelValue);
            }
            catch (Exception e)
            {
                // Any failure is rethrown with the view-model type and the property name plus the
                // "Map" suffix, e.g. "CustomerMap", which is the field name GetMappingField looks
                // for.
                throw new ModelMapException(viewModel.GetType(),
                    property.Name + _suffix, e);
            }
        }

        public static void AutoSaveToDataModel(VMBaseDynamic viewModel, TModel model)
        {
            var pm = GetFieldMap(viewModel);
            foreach (var propertyInfo in pm)
            {
                propertyInfo.Save(viewModel, model);
            }
        }

        /// <summary>
        /// For a lambda whose body is a value-type member, the body arrives wrapped in a Convert to
        /// object; e.g. for m =&gt; m.Age with an int Age the body type is object, and the operand
        /// type int is returned instead.
        /// </summary>
        private static Type GetModelPropertyTypeFromExpression(Expression<Func<TModel, object>> expression)
        {
            var returnType = expression.Body.Type;
            if (expression.Body is UnaryExpression && (expression.Body as UnaryExpression).NodeType == ExpressionType.Convert)
                returnType = (expression.Body as UnaryExpression).Operand.Type;
            return returnType;
        }

        /// <summary>
        /// Reads the model value through the load expression and assigns it to the view-model
        /// property, after the same nested view-model, collection and measure handling as Save.
        /// When readOnlyFields is set and the property is not marked read-only, nested view models
        /// already present are refreshed rather than replaced.
        /// </summary>
        protected internal override void Load(VMBaseDynamic viewModel, TModel model, PropertyInfo property,
            bool readOnlyFields)
        {
            try
            {
                if (property.GetCustomAttributes(typeof(NoAutoLoadAttribute), true).Any())
                    return;

                object modelValue = null;
                // The load expression is compiled and run on every call, before the property kind
                // is checked.
                modelValue = LoadExpression.Compile().Invoke(model);
                var expPropertyType = GetModelPropertyTypeFromExpression(LoadExpression);

                var isReadOnlyAttribute =
                    property.GetCustomAttributes(typeof(ReadOnlyAttribute), true).Cast<ReadOnlyAttribute>()
                        .Any(a => a.IsReadOnly);

                var viewModelValue = property.GetValue(viewModel, null);
                if (IsViewModelProperty(property))
                {
                    var viewModelPropertyType = GetModelType(property.PropertyType);
                    // In read-only refresh mode an existing nested view model keeps its instance
                    // and only reloads its display fields from a fresh DataScope repository. This
                    // happens only when its Id is a non-empty Guid, and the unboxing cast means an
                    // Id of any other type throws.
                    if (readOnlyFields && !isReadOnlyAttribute)
                    {
                        if (viewModelValue != null && 
                            ((VMBaseDynamic)viewModelValue).Id != null &&
                            (Guid)((VMBaseDynamic)viewModelValue).Id != Guid.Empty)
                        {
                            using(var scope = new DataScope())
                            {
                                var method = property.PropertyType.GetMethod("RefreshDisplayFields",
                                    BindingFlags.FlattenHierarchy | BindingFlags.Instance | BindingFlags.Public,
                                    null,
                                    new[] { typeof(DataRepository) },
                                    null);
                                method.Invoke(viewModelValue, new[] { scope.Repository });
                            }
                        }
                    }
                    else
                    {
                        // Otherwise the nested view model is rebuilt through its public static
                        // FromModel overload that takes the nested model type, and the result
                        // replaces the property value.
                        var fromModel = property.PropertyType.GetMethod("FromModel",
                            BindingFlags.FlattenHierarchy | BindingFlags.Static | BindingFlags.Public, null,
                            new[] {viewModelPropertyType}, null);
                        var transValue = fromModel.Invoke(null, new[] {modelValue});
                        property.SetValue(viewModel, transValue, null);
                    }
                    return;
                }

                if (IsEnumerableViewModelProperty(property))
                {
                    Type vmPropertyType;
                    if (property.PropertyType.IsArray)
                    {
                        vmPropertyType = property.PropertyType.GetElementType();
                    }
                    else
                    {
                        vmPropertyType = property.PropertyType.GetGenericArguments()[0];
                    }

                    if (readOnlyFields && !isReadOnlyAttribute)
                    {
                        if (viewModelValue != null)
                        {
                            using(DataScope scope = new DataScope())
                            {
                                foreach(dynamic item in (dynamic)viewModelValue)
                                {
                                    item.RefreshDisplayFields(scope.Repository);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Collections are rebuilt through the element type's static FromModel that
                        // takes IEnumerable of its model type, and the result is turned into an
                        // array when the property is an array.
                        var fromModel = vmPropertyType.GetMethod("FromModel",
                            BindingFlags.FlattenHierarchy | BindingFlags.Static | BindingFlags.Public, null,
                            new[] { typeof(IEnumerable<>).MakeGenericType(GetModelType(vmPropertyType)) }, null);
                        var transValue = fromModel.Invoke(null, new[] {modelValue});

                        object viewModelList = property.PropertyType.IsArray ? ((dynamic)transValue).ToArray() : transValue;

                        property.SetValue(viewModel, viewModelList, null);
                    }
                    return;
                }

                if (property.PropertyType == typeof (double) || property.PropertyType == typeof (double?))
                {
                    if (expPropertyType.IsGenericType &&
                        expPropertyType.GetGenericTypeDefinition() == typeof (DoubleMeasure<>))
                    {
                        // A missing model measure becomes 0.0 for a non-nullable double and null
                        // for double?; otherwise MeasureHelper converts it to the property's
                        // display unit.
                        if (modelValue == null)
                        {
                            if (property.PropertyType == typeof(double))
                                property.SetValue(viewModel, 0.0, null);
                            else
                                property.SetValue(viewModel, null, null);
                        }
                        else
                            property.SetValue(viewModel, MeasureHelper.ToDisplayUnitDouble(property, (DoubleMeasureDynamic)modelValue), null);
                        return;
                    }
                }
                if (property.PropertyType == typeof(decimal) || property.PropertyType == typeof(decimal?))
                {
                    if (expPropertyType.IsGenericType &&
                        expPropertyType.GetGenericTypeDefinition() == typeof(DecimalMeasure<>))
                    {
                        if (modelValue == null)
                        {
                            if (property.PropertyType == typeof(decimal))
                                property.SetValue(viewModel, 0m, null);
                            else
                                property.SetValue(viewModel, null, null);
                        }
                        else
                            property.SetValue(viewModel, MeasureHelper.ToDisplayUnitDecimal(property, (DecimalMeasureDynamic)modelValue), null);
                        return;
                    }
                }

                // All other properties take the model value as it is, so its type has to fit the
                // property type or SetValue throws.
                property.SetValue(viewModel, modelValue, null);
            }
            catch (Exception e)
            {
                throw new ModelMapException(viewModel.GetType(),
                    property.Name + _suffix, e);
            }
        }

        /// <summary>
        /// In read-only mode only properties marked read-only or holding nested view models or
        /// view-model collections are loaded; every other property is skipped before Load is
        /// called.
        /// </summary>
        public static void AutoLoadFromDataModel(VMBaseDynamic viewModel, TModel model, bool readOnlyFields)
        {
            var pm = GetFieldMap(viewModel);
            foreach (var propertyInfo in pm)
            {
                if (readOnlyFields)
                {
                    if(!propertyInfo.Property.GetCustomAttributes(typeof(ReadOnlyAttribute), true).Cast<ReadOnlyAttribute>().Any(a => a.IsReadOnly)
                           && !IsViewModelProperty(propertyInfo.Property)
                           && !IsEnumerableViewModelProperty(propertyInfo.Property))
                    {
                        continue;
                    }
                }
                propertyInfo.Load(viewModel, model, readOnlyFields);
            }
        }

        /// <summary>
        /// Searches the type and each base type for an instance field named after the property with
        /// the "Map" suffix, e.g. "Customer" finds "CustomerMap", and accepts it only if the field
        /// type derives from ModelMap. It returns null when no class in the chain has one.
        /// </summary>
        private static FieldInfo GetMappingField(Type type, string propName)
        {
            for (; type != null; type = type.BaseType)
            {
                var fi = type.GetField(propName + _suffix,
                    BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (fi != null && typeof (ModelMap).IsAssignableFrom(fi.FieldType))
                    return fi;
            }
            return null;
        }
    }

    public class ModelMapException : Exception
    {
        public ModelMapException(Type vmType, string property)
            : base("Error mapping the property" + vmType + "." + property)
        {
        }

        public ModelMapException(Type vmType, string property, string details)
            : base("Error mapping the property " + vmType + "." + property + ": " + details)
        {
        }

        public ModelMapException(Type vmType, string property, Exception innerException)
            : base("Error mapping the property " + vmType + "." + property, innerException)
        {
        }
    }

    /// <summary>
    /// Maps a reference to another entity on the model onto a view-model property that holds that
    /// entity's Id.
    /// </summary>
    public class ModelMapId<TModel, TProperty> : ModelMapGeneric<TModel> where TModel : class where TProperty : class
    {
        private Func<TModel, TProperty> GetEntity { get; set; }
        private Func<TModel, object> GetId { get; set; }
        private Action<TModel, TProperty> SetEntity { get; set; }

        /// <summary>
        /// GetId is built by extending the entity lambda with a read of its Id property, so m =&gt;
        /// m.Customer becomes m =&gt; (object)m.Customer.Id; an entity type without a property
        /// named Id makes the constructor throw.
        /// </summary>
        public ModelMapId(Expression<Func<TModel, TProperty>> exp)
        {
            GetEntity = exp.Compile();
            GetId = Expression.Lambda<Func<TModel, object>>(
                Expression.Convert(Expression.Property(exp.Body, "Id"), typeof (object)),
                exp.Parameters).Compile();

            SetEntity = exp.ConvertPropertyGetterIntoSetter<TModel, TProperty>(true).Compile();
        }

        protected internal override void Save(VMBaseDynamic viewModel, TModel model, PropertyInfo property)
        {
            if (property.GetCustomAttributes(typeof(ReadOnlyAttribute), true).Cast<ReadOnlyAttribute>().Any(a => a.IsReadOnly) ||
                    property.GetCustomAttributes(typeof(NoAutoSaveAttribute), true).Any())
            {
                return;
            }

            var viewModelValue = property.GetValue(viewModel, null);
            // The property type's default value means "no entity", e.g. null for a reference type,
            // Guid.Empty for Guid or 0 for int; in that case the model reference is cleared
            // instead of being looked up.
            var defaultValue = property.PropertyType.IsValueType ? Activator.CreateInstance(property.PropertyType) : null;
            if (Equals(viewModelValue, defaultValue))
            {
                SetEntity(model, null);
            }
            else
            {
                using (var scope = new DataScope())
                {
                    // Any other value is treated as an Id and the entity is fetched with
                    // Single<TProperty> from a repository whose DataScope is disposed right after
                    // the assignment.
                    SetEntity(model, scope.Repository.Single<TProperty>(viewModelValue));
                }
            }
        }

        protected internal override void Load(VMBaseDynamic viewModel, TModel model, PropertyInfo property, bool readOnlyFields)
        {
            if (property.GetCustomAttributes(typeof(NoAutoLoadAttribute), true).Any())
                return;

            // A null entity loads the property type's default; otherwise the property receives the
            // entity's Id as an object, so its runtime type has to fit the property type.
            if (GetEntity(model) == null)
            {
                var defaultValue = property.PropertyType.IsValueType ? Activator.CreateInstance(property.PropertyType) : null;
                property.SetValue(viewModel, defaultValue, null);
            }
            else
                property.SetValue(viewModel, GetId(model), null);
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ModelMapStrict : System.Attribute
    {
        public StrictFlags StrictFlags { get; set; }

        public ModelMapStrict(StrictFlags flags) { }

        public void Enforce(object target)
        {
        }
    }

}
