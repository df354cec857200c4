/*
 * Bridges typed parameter objects and processor code that handles parameters as plain objects. The
 * non-generic base exposes conversion to and from object. The generic subclass seals ToObject,
 * FromObject and ForType onto the typed ToParameterObject and FromParameterObject, and the default
 * keeps whatever object it receives.
 */
using Pleasant.Web.Mvc.ViewModel;
using System.ComponentModel.DataAnnotations;

namespace Pleasant.Processing.Mvc.Models
{
    public abstract class VMProcessorParameters
    {
        [Required]
        public string ParametersType { get; set; }

        public abstract object ToObject( );
        public abstract void FromObject( object parameters );
        public abstract System.Type ForType { get; }
    }

    public abstract class VMProcessorParameters<TParameterObject> : VMProcessorParameters
    {
        public abstract TParameterObject ToParameterObject();
        public abstract void FromParameterObject(TParameterObject parameters);

        public sealed override System.Type ForType
        {
            get { return typeof( TParameterObject ); }
        }

        public sealed override object ToObject()
        {
            return ToParameterObject();
        }

        public sealed override void FromObject(object model)
        {
            // A value that is not a TParameterObject makes this cast throw InvalidCastException.
            FromParameterObject( (TParameterObject)model );
        }
    }

    /// <summary>
    /// With object as the parameter type, any value round-trips unchanged through Data, including
    /// null.
    /// </summary>
    public class VMProcessorParametersDefault : VMProcessorParameters<object>
    {
        public object Data { get; set; }

        public override object ToParameterObject( )
        {
            return Data;
        }

        public override void FromParameterObject(object parameters)
        {
            Data = parameters;
        }
    }
}
