namespace Dorbevio.API.Utilities.Example
{
    using System.ServiceModel;

    /// <summary>
    /// Request/reply contract, served on basicHttpBinding.
    /// </summary>
    [ServiceContract]
    public interface IEchoService
    {
        [OperationContract]
        string Echo(string text);
    }

    /// <summary>
    /// Duplex contract, served on netTcpBinding; the service answers and also calls back.
    /// </summary>
    [ServiceContract(CallbackContract = typeof(IEchoCallback))]
    public interface IDuplexEchoService
    {
        [OperationContract]
        string Send(string text);
    }

    /// <summary>
    /// What the duplex service calls on the client.
    /// </summary>
    public interface IEchoCallback
    {
        [OperationContract(IsOneWay = true)]
        void Reply(string text);
    }
}
