/*
 * Opens a typed WCF client channel over net.tcp without security, and aborts its factory once the
 * channel closes.
 */
namespace KactusDiscovery
{
    using System.ServiceModel;

    public class ServiceWrapper<T>
    {
        public T Channel { get; private set; }

        public ServiceWrapper(string pStServidor, string pStPuerto)
        {
            /*El servicio se publica con el nombre del contrato*/
            NetTcpBinding binding = new NetTcpBinding(SecurityMode.None);
            EndpointAddress address = new EndpointAddress("net.tcp://" + pStServidor + ":" + pStPuerto + "/" + typeof(T).Name);
            ChannelFactory<T> factory = new ChannelFactory<T>(binding, address);
            this.Channel = factory.CreateChannel();
            ((ICommunicationObject)this.Channel).Closed += (sender, e) => factory.Abort();
        }
    }
}
