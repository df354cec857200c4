using BeltaTor.TwoFactor;

namespace BeltaTor.Mvc.Controllers
{
    /// <summary>
    /// Base class for controllers that handle a specific type of two-factor authentication
    /// flow.
    /// </summary>
    /// <typeparam name="T">The type of <see cref="ITwoFactorProvider"/> that the controller
    /// handles.</typeparam>
    public abstract class TwoFactorControllerBase<T> : IdentityControllerBase where T : class, ITwoFactorProvider, new()
    {
        /// <summary>
        /// Each controller instance creates its own provider through the parameterless constructor.
        /// </summary>
        protected T Provider { get; } = new T();

        /// <summary>
        /// Initializes a new instance of the <see cref="TwoFactorControllerBase{T}"/> class.
        /// </summary>
        /// <param name="contextProvider">A <see cref="IIdentityMvcOperationContextProvider"/>.</param>
        protected TwoFactorControllerBase(IIdentityMvcOperationContextProvider contextProvider)
            : base(contextProvider)
        {
        }
    }

}
