namespace Dorbevio.API.Utilities.Example
{
    using System;
    using System.ServiceModel;

    /// <summary>
    /// Answers with the text it was sent.
    /// </summary>
    public class EchoService : IEchoService
    {
        public string Echo(string text)
        {
            return "echo: " + text;
        }
    }

    /// <summary>
    /// Calls the client back with the text, then answers.
    /// </summary>
    public class DuplexEchoService : IDuplexEchoService
    {
        public string Send(string text)
        {
            OperationContext.Current.GetCallbackChannel<IEchoCallback>().Reply("callback: " + text);
            return "sent: " + text;
        }
    }

    /// <summary>
    /// The client's callback instance: prints what the service sent back.
    /// </summary>
    public class ConsoleCallback : IEchoCallback
    {
        public void Reply(string text)
        {
            Console.WriteLine(text);
        }
    }
}
