using Pleasant.Context;

namespace BelriZo.Business
{
    /// <summary>
    /// Keeps the current BelriZoDataContext in the ambient context under one fixed key.
    /// </summary>
    public class AmbientBelriZoDataContextProvider : IBelriZoDataContextProvider
    {
        private readonly IAmbientContext _Context;

        public AmbientBelriZoDataContextProvider(IAmbientContext context)
        {
            _Context = context;
        }

        /// <summary>
        /// Null when no context has been set, or when the stored value under the key is not a
        /// BelriZoDataContext.
        /// </summary>
        public virtual BelriZoDataContext Current
        {
            get
            {
                object storedContext = null;
                BelriZoDataContext dataContext = null;
                _Context.TryGetValue("BelriZoDataContext", out storedContext);
                dataContext = storedContext as BelriZoDataContext;
                return dataContext;
            }
        }
        
        public virtual void SetContext(BelriZoDataContext dataContext)
        {
            _Context["BelriZoDataContext"] = dataContext;
        }
    }
}
