/*
 * Tests the WCF helpers against a live echo service that xUnit opens once for the test class
 * through the EchoHost fixture and disposes afterwards. One test runs the example program as a
 * mono child process and checks both of its output streams. The others build channels from the
 * test config's endpoint or through ServiceHelper. They swap the host name, surface exceptions
 * thrown in caller code, and check that closing and aborting leave a channel Closed.
 */
namespace Dorbevio.API.Utilities.Utility.Tests
{
    using System;
    using System.Diagnostics;
    using System.ServiceModel;
    using Dorbevio.API.Utilities.Example;
    using Dorbevio.API.Utilities.Utility.WCF;
    using Xunit;

    /// <summary>
    /// Hosts the example's echo service on the port of the test project's client endpoint.
    /// </summary>
    public sealed class EchoHost : IDisposable
    {
        /// <summary>
        /// Port 8741 and the path /echo must match the test config's client endpoint, and the
        /// assertions below expect exactly this address back.
        /// </summary>
        private readonly ServiceHost host = new ServiceHost(typeof(EchoService), new Uri("http://localhost:8741/echo"));

        public EchoHost()
        {
            // An empty relative address puts the endpoint at the base address itself.
            this.host.AddServiceEndpoint(typeof(IEchoService), new BasicHttpBinding(), string.Empty);
            this.host.Open();
        }

        public void Dispose()
        {
            this.host.Close();
        }
    }

    public class WcfTests : IClassFixture<EchoHost>
    {
        [Fact]
        public void ExampleBootstrapsServicesAndCallsThemThroughEachHelper()
        {
            // The path of Program's assembly is turned from a file URI into a local path and
            // quoted so spaces survive. It is then run under mono with the two arguments hello and
            // world.
            var start = new ProcessStartInfo("mono", "\"" + new Uri(typeof(Program).Assembly.CodeBase).LocalPath + "\" hello world")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            using (var process = Process.Start(start))
            {
                var output = process.StandardOutput.ReadToEnd();
                var log = process.StandardError.ReadToEnd();
                process.WaitForExit();

                // The failure message carries both streams, so a failing run shows what the child
                // printed.
                Assert.True(process.ExitCode == 0, log + output);
                Assert.Contains("DuplexEchoService successfully closed", log);
                foreach (var word in new[] { "hello", "world" })
                {
                    // For each argument the expected order is the plain echo, then the callback,
                    // then the reply, then a second echo. The callback comes before the reply
                    // because Send calls Reply before it returns.
                    Assert.Contains("echo: " + word + Environment.NewLine + "callback: " + word + Environment.NewLine + "sent: " + word + Environment.NewLine + "echo: " + word, output);
                }
            }
        }

        [Fact]
        public void HostNameReplacesOnlyTheHost()
        {
            // Returns the address the channel really used plus the echo, so one call checks both
            // the rewritten address and that the service answered.
            Func<IEchoService, string> work = service => ((IClientChannel)service).RemoteAddress.Uri + " " + service.Echo("a");

            Assert.Equal("http://127.0.0.1:8741/echo echo: a", ServiceHelper.DoOperation(work, "127.0.0.1"));
            Assert.Equal("http://localhost:8741/echo echo: a", ServiceHelper.DoOperation(work, string.Empty));
        }

        [Fact]
        public void ExceptionInWorkReachesCallerAfterAbort()
        {
            var failure = new InvalidOperationException("work failed");

            // Same checks identity: the caller receives the very exception the work threw, not a
            // wrapper.
            Assert.Same(failure, Assert.Throws<InvalidOperationException>(() => ServiceHelper.DoOperation<IEchoService>(service => { throw failure; })));
        }

        [Fact]
        public void OverrideHostNameRewritesTheConfiguredAddressAndCloses()
        {
            var channel = WcfChannelFactory.GetCommunicationObjectOverrideHostName<IEchoService>("EchoEndpoint", "127.0.0.1");

            Assert.Equal("http://127.0.0.1:8741/echo", ((IClientChannel)channel).RemoteAddress.Uri.ToString());
            Assert.Equal("echo: b", channel.Echo("b"));
            WcfChannelFactory.CloseCommunicationObject(channel);
            // After CloseCommunicationObject the channel reports Closed.
            Assert.Equal(CommunicationState.Closed, ((ICommunicationObject)channel).State);
        }

        [Fact]
        public void AbortCommunicationObject()
        {
            var channel = WcfChannelFactory.GetCommunicationObject<IEchoService>("EchoEndpoint");

            WcfChannelFactory.AbortCommunicationObject(channel);
            // Abort also ends in the Closed state, and an argument that is not a channel, such as
            // a plain string, throws InvalidCastException.
            Assert.Equal(CommunicationState.Closed, ((ICommunicationObject)channel).State);
            Assert.Throws<InvalidCastException>(() => WcfChannelFactory.AbortCommunicationObject("no channel"));
        }
    }
}
