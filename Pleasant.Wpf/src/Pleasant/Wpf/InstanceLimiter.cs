using System;
using System.Text;
using System.Threading;

namespace Pleasant.Wpf
{
    /// <summary>
    /// Limit a resource to a single instance.
    /// Unless closed or disposed, the limiter is owned as long as it is held.
    /// </summary>
    public class InstanceLimiter : IDisposable
    {
        /// <summary>
        /// Allow only one instance of the given product component
        /// </summary>
        /// <param name="productName"></param>
        /// <param name="componentName"></param>
        public InstanceLimiter(string productName, string componentName)
            : this("Product " + productName + " Component " + componentName)
        { }

        /// <summary>
        /// Allow only one instance of the given name
        /// </summary>
        /// <param name="uniqueName"></param>
        public InstanceLimiter(string uniqueName)
        {
            if (string.IsNullOrEmpty(uniqueName))
            {
                throw new ArgumentException("uniqueName must be a non-empty string", "uniqueName");
            }
            // Base64 limits the mutex name to a fixed character set; "a b" becomes "YSBi".
            uniqueName = Convert.ToBase64String(Encoding.UTF8.GetBytes(uniqueName));
            bool ownsIt;
            // ownsIt is true only when this call created the mutex; an existing one leaves it
            // false.
            _LimitingMutex = new Mutex(true, "Contoso Vendor InstanceLimiter " + uniqueName, out ownsIt);
            if (!ownsIt)
            {
                // The handle is closed before throwing, so a failed attempt leaves no open handle
                // behind.
                _LimitingMutex.Close();
                throw new InstanceConflictException("Not first instance of " + uniqueName);
            }
        }
        /// <summary>
        /// If you do not Close or Dispose, it will be closed when garbage collected.
        /// </summary>
        ~InstanceLimiter()
        {
            // The finalizer releases ownership once the limiter becomes unreachable, so it must
            // stay referenced while the limit should hold.
            Close();
        }

        #region IDisposable Members

        /// <summary>
        /// Close the handle.
        /// </summary>
        private void Close()
        {
            if (_LimitingMutex != null)
            {
                _LimitingMutex.Close();
                // Clearing the field lets Dispose and the finalizer both call Close without
                // closing twice.
                _LimitingMutex = null;
            }
        }

        Mutex _LimitingMutex;

        /// <summary>
        /// Release underlying limiting handle.
        /// It isn't necessary to do this, as the InstanceLimiter will be automatically released when garbage collected.
        /// </summary>
        public void Dispose()
        {
            Close();
        }
        #endregion

    }
}
