using System;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Pleasant.Services
{
    /// <summary>
    /// A WCF client of the service contract T at one address; Proxy makes the calls, and Dispose
    /// closes the channel.
    /// </summary>
    public class ServiceClient<T> : IDisposable where T : class
    {
        private readonly ChannelFactory<T> _Factory;

        public ServiceClient(Binding binding, string url)
        {
            _Factory = new ChannelFactory<T>(binding, new EndpointAddress(url));
            Proxy = _Factory.CreateChannel();
        }

        public T Proxy { get; private set; }

        public void Dispose()
        {
            // A faulted channel cannot be closed, only aborted.
            var channel = (ICommunicationObject)Proxy;
            if (channel.State == CommunicationState.Faulted) channel.Abort(); else channel.Close();
            if (_Factory.State == CommunicationState.Faulted) _Factory.Abort(); else _Factory.Close();
        }
    }
}
