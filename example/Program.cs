/*
 * Runs a demo that sends every command-line argument to the echo services through three client
 * paths and prints each answer; the bootstrapper's Startup comes before any call and Shutdown
 * after all of them.
 */
namespace Dorbevio.API.Utilities.Example
{
    using System;
    using Dorbevio.API.Utilities.Utility.WCF;

    /// <summary>
    /// Starts the services, then sends each argument through ServiceHelper, DuplexServiceHelper
    /// and a channel from WcfChannelFactory, printing every answer.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            var bootstrapper = new ExampleBootstrapper();
            bootstrapper.Startup();

            foreach (var word in args)
            {
                Console.WriteLine(ServiceHelper.DoOperation<IEchoService, string>(service => service.Echo(word)));
                // The ConsoleCallback receives the service's Reply and prints "callback: " plus
                // the word, alongside the returned "sent: " line.
                Console.WriteLine(DuplexServiceHelper.DoOperation<IDuplexEchoService, string, ConsoleCallback>(service => service.Send(word), new ConsoleCallback()));

                var channel = WcfChannelFactory.GetCommunicationObject<IEchoService>("EchoEndpoint");
                Console.WriteLine(channel.Echo(word));
                // Each argument gets its own channel, closed here before the next one is opened.
                WcfChannelFactory.CloseCommunicationObject(channel);
            }

            bootstrapper.Shutdown();
        }
    }
}
