using System;

namespace Pleasant.Templating
{
    /// <summary>
    /// An object that is used as the data source when rendering connector template parts.  This allows
    /// us to disconnect our data from our templates, and allows us to decide if we wish to modify some 
    /// data</summary>
    /// <typeparam name="TModel"></typeparam>
    /// <remarks>It may be appropriate to decorate this data source with liquid-specific data formatters,
    /// etc in the future</remarks>
    /// <typeparam name="TModel"></typeparam>
    public abstract class TemplateDrop<TModel> where TModel : class
    {
        protected readonly TModel Model;

        protected TemplateDrop(TModel model)
        {
            if(model == null)
            {
                // Fails early so subclasses can use Model without null checks.
                throw new ArgumentNullException("model", string.Format("Cannot create {0} with null data.", typeof(TModel).FullName));
            }
            Model = model;
        }
    }
}
