using System.ServiceModel;

namespace KactusDiscovery
{
    public class ServiceWrapper<T>
    {
        public T Channel { get; private set; }

        public ServiceWrapper(string appServer, string serviceName)
        {
            NetTcpBinding binding = new NetTcpBinding(SecurityMode.None);
            EndpointAddress endpoint = new EndpointAddress("net.tcp://" + appServer + "/" + serviceName);
            Channel = new ChannelFactory<T>(binding, endpoint).CreateChannel();
        }
    }
}
