using BelriZo.Business;
using BelriZo.Proxy.CredentialPreFilter;
using BelriZo.Proxy.CredentialReplacement;
using Castle.DynamicProxy;
using Xunit;

namespace BelriZo.Proxy.Tests
{
    public class CredentialLookupTests
    {
        private class Refusing : IInterceptor
        {
            public void Intercept(IInvocation invocation)
            {
                if (invocation.Method.Name == nameof(IBelriZoBusinessLayer.ReadAllowedCredentialIds))
                    throw new BLFaultExceptionAccessDenied("Access denied.");
            }
        }

        [Fact]
        public void A_fault_while_reading_the_allowed_entries_gives_no_placeholders()
        {
            var proxies = new ProxyGenerator();
            var lookup = new CredentialLookup(proxies.CreateInterfaceProxyWithoutTarget<IBelriZoBusinessLayer>(new Refusing()),
                proxies.CreateInterfaceProxyWithoutTarget<IDataContextProvider>(new Refusing()), proxies.CreateInterfaceProxyWithoutTarget<IUnifiedCache>(new Refusing()));

            Assert.Empty(lookup.GetPlaceholderInfoForUrl("http://127.0.0.1/login", "admin", "127.0.0.1"));
        }
    }
}
