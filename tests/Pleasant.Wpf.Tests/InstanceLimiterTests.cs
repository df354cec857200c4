using System;
using Xunit;

namespace Pleasant.Wpf.Tests
{
    public class InstanceLimiterTests
    {
        [Fact]
        public void A_second_instance_of_the_same_name_is_refused()
        {
            // The GUID keeps the name unique to this run.
            var name = "InstanceLimiterTests " + Guid.NewGuid();
            using (new InstanceLimiter("Product", name))
            {
                // A second limiter with a name that is still held is refused.
                Assert.Throws<InstanceConflictException>(() => new InstanceLimiter("Product", name));
                // A different name is allowed, and this limiter is released at once.
                using (new InstanceLimiter("Product", name + " other")) { }
            }
        }
    }
}
