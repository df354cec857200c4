/*
 * An exception for view-model query optimization failures, built only through its static
 * factories, which prefix every message with "Query Optimization Failure: ". Most factories chain
 * into SetDisable. SetDisable asks QueryOptimizationHelpers.GetSuppressAttribute about the view
 * model type or property, and when an attribute comes back it sets DisableOptimization and copies
 * the attribute's reason. OptimizationDisabled sets both values directly. ExecutionFailure skips
 * the lookup, so its flag stays false.
 */
using System;
using System.Runtime.Serialization;
using System.Reflection;
using Pleasant.Web.Mvc.ViewModel.Attribute;

namespace Pleasant.Web.Mvc.ViewModel
{
    public class QueryOptimizationException : Exception
    {
        /// <summary>
        /// True only when OptimizationDisabled builds the exception or SetDisable finds a suppress
        /// attribute; otherwise it keeps its default of false.
        /// </summary>
        public bool DisableOptimization { get; private set; }
        public string DisableOptimizationReason { get; private set; }

        private QueryOptimizationException( string message )
            : base( "Query Optimization Failure: " + message )
        { }

        private QueryOptimizationException( string message, Exception inner )
            : base( "Query Optimization Failure: " + message, inner )
        { }

        /// <summary>
        /// Rebuilds only the base Exception state from info; neither disable property is read here,
        /// so both keep their defaults after deserialization.
        /// </summary>
        public QueryOptimizationException( SerializationInfo info, StreamingContext context )
            : base( info, context )
        { }

        /// <summary>
        /// The caller supplies the reason directly, so no attribute lookup happens.
        /// </summary>
        internal static QueryOptimizationException OptimizationDisabled( string reason ) { return new QueryOptimizationException( "Query Optimization Disabled" ) { DisableOptimization = true, DisableOptimizationReason = reason }; }

        /// <summary>
        /// Example: for view model type OrderVm with property Total mapped from Int32, the message
        /// reads "Mapping failure on OrderVm.Total, mapping System.Int32 to System.String: "
        /// followed by the inner message, since a Type argument formats to its full name.
        /// </summary>
        internal static QueryOptimizationException MappingFailure( Type vmType, Type modelPropertyType, ModelMap.PropertyMap vmPropertyMap, Exception ex )
        {
            return new QueryOptimizationException(
               String.Format( "Mapping failure on {0}.{1}, mapping {2} to {3}: {4}",
                       vmType.Name,
                       vmPropertyMap.Property.Name,
                       modelPropertyType,
                       vmPropertyMap.Property.PropertyType,
                       ex.Message
                   ),
                   ex
               ).SetDisable( vmType, vmPropertyMap.Property );
        }

        /// <summary>
        /// Carries no inner exception; only the two type names explain the mismatch.
        /// </summary>
        internal static QueryOptimizationException NullableMismatch( Type vmType, Type modelPropertyType, ModelMap.PropertyMap vmPropertyMap )
        {
            return new QueryOptimizationException(
                String.Format( "Nullable mismatch on {0}.{1}, mapping {2} to {3}",
                        vmType.Name,
                        vmPropertyMap.Property.Name,
                        modelPropertyType,
                        vmPropertyMap.Property.PropertyType
                    )
                ).SetDisable( vmType, vmPropertyMap.Property );
        }

        /// <summary>
        /// "??" appears in place of the model-side type, which was never found; the explanation
        /// comes from the caller's reason rather than from ex.
        /// </summary>
        internal static QueryOptimizationException MappingNotFound( Type vmType, ModelMap.PropertyMap vmPropertyMap, string reason, Exception ex )
        {
            return new QueryOptimizationException(
                    String.Format( "Mapping failure on {0}.{1}, mapping ?? to {2}: {3}",
                         vmType.Name,
                         vmPropertyMap.Property.Name,
                         vmPropertyMap.Property.PropertyType,
                         reason
                        ),
                        ex
                        ).SetDisable( vmType, vmPropertyMap.Property ); ;
        }

        internal static QueryOptimizationException UnmappedProperty( Type vmType, string propName )
        {
            return new QueryOptimizationException(
                String.Format( "Unmapped property {0}.{1}", vmType.Name, propName )
            ).SetDisable( vmType, propName );
        }

        /// <summary>
        /// The cast picks the PropertyInfo overload, because a bare null fits both SetDisable
        /// overloads; the lookup then runs with no property.
        /// </summary>
        internal static QueryOptimizationException UnknownViewModel( Type vmType )
        {
            return new QueryOptimizationException(
                String.Format( "Unknown view model {0}", vmType.Name )
            ).SetDisable( vmType, (PropertyInfo)null );
        }

        /// <summary>
        /// Names the model type before the view model type.
        /// </summary>
        internal static QueryOptimizationException ExecutionFailure( Type vmType, Type modelType, Exception ex )
        {
            return new QueryOptimizationException(
                String.Format( "Failure to map {0} to {1}: {2} -- see inner exception for details",
                        modelType.Name,
                        vmType.Name,
                        ex.Message
                    ),
                    ex
                );
        }

        /// <summary>
        /// Returns this so each factory can build and flag its exception in one return expression;
        /// when no attribute is found, both properties are left unchanged.
        /// </summary>
        private QueryOptimizationException SetDisable( Type vmType, PropertyInfo prop = null )
        {
            var sa = QueryOptimizationHelpers.GetSuppressAttribute( vmType, prop );
            if( sa != null )
            {
                DisableOptimization = true;
                DisableOptimizationReason = sa.Reason;
            }
            return this;
        }

        private QueryOptimizationException SetDisable( Type vmType, string property )
        {
            // Only public instance properties match; an unknown name yields null, which then
            // follows the same path as UnknownViewModel.
            var pi = vmType.GetProperty( property, BindingFlags.Public | BindingFlags.Instance );
            return this.SetDisable( vmType, pi );
        }
    }
}
