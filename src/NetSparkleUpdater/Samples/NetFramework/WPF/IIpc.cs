using System;
using System.ServiceModel;

namespace IIpc
{
    /// <summary>
    /// The updater and its extract helper talk over WCF named pipes, net.pipe://localhost/NAME.
    /// </summary>
    public static class Commons
    {
        /// <summary>
        /// A new Guid in 22 characters that a pipe's name may hold.
        /// </summary>
        public static string shortGuid()
        {
            return Convert.ToBase64String(Guid.NewGuid().ToByteArray()).Substring(0, 22).Replace('/', '_').Replace('+', '-');
        }

        internal static Uri Address(string name)
        {
            return new Uri("net.pipe://localhost/" + name);
        }
    }

    /// <summary>
    /// The updater's side: the helper calls ProcessStart once it is up.
    /// </summary>
    [ServiceContract]
    public interface IProcessStart
    {
        [OperationContract]
        void ProcessStart();
    }

    /// <summary>
    /// The helper's side: it receives what it needs to install the package.
    /// </summary>
    [ServiceContract]
    public interface IParamReceiver
    {
        [OperationContract]
        void ParamReceived(string installPath, string tempStoragePath, string downloadFile, string kcomPath, string param);
    }

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class WcfServer : IProcessStart
    {
        private readonly ServiceHost _host;

        public event EventHandler ProcessStart;

        public WcfServer(string name)
        {
            _host = new ServiceHost(this, Commons.Address(name));
            _host.AddServiceEndpoint(typeof(IProcessStart), new NetNamedPipeBinding(), "");
        }

        public void Start()
        {
            _host.Open();
        }

        void IProcessStart.ProcessStart()
        {
            ProcessStart?.Invoke(this, EventArgs.Empty);
        }
    }

    public class WcfClient
    {
        private readonly string _name;

        public WcfClient(string name)
        {
            _name = name;
        }

        public void ParamReceived(string installPath, string tempStoragePath, string downloadFile, string kcomPath, string param)
        {
            var factory = new ChannelFactory<IParamReceiver>(new NetNamedPipeBinding(), new EndpointAddress(Commons.Address(_name)));
            try
            {
                factory.CreateChannel().ParamReceived(installPath, tempStoragePath, downloadFile, kcomPath, param);
                factory.Close();
            }
            catch
            {
                factory.Abort();
                throw;
            }
        }
    }
}
