/*
 * Plugs two service hosts into the bootstrapper's hooks. Startup opens the echo host and then the
 * duplex host, and both report faults through one shared handler. Shutdown closes them in the
 * reverse order. Every other hook is left empty.
 */
namespace Dorbevio.API.Utilities.Example
{
    using System;
    using System.ServiceModel;
    using Dorbevio.API.Utilities.Utility.AppSettings;
    using Dorbevio.API.Utilities.Utility.Bootstrapping;

    /// <summary>
    /// Opens the echo service from its configured address and the duplex service on the base
    /// address of the appSettings key "DuplexServiceBaseAddress".
    /// </summary>
    public class ExampleBootstrapper : BootstrapperBase
    {
        /// <summary>
        /// Kept from startup to shutdown so that the same host objects that were opened get closed.
        /// It stays unset until ServiceHostStartup runs.
        /// </summary>
        private ServiceHost echoHost;

        private ServiceHost duplexHost;

        protected override void ServiceHostStartup()
        {
            // No address is passed for the echo host, unlike the duplex host on the next line.
            this.echoHost = this.OpenNewServiceHost(typeof(EchoService), this.OnFaulted);
            this.duplexHost = this.OpenNewServiceHost(typeof(DuplexEchoService), AppSettingsHelper.GetAppSetting("DuplexServiceBaseAddress"), this.OnFaulted);
        }

        protected override void ServiceHostShutdown()
        {
            // The duplex host is closed first, which reverses the order in which the hosts were
            // opened.
            this.CloseServiceHost(this.duplexHost);
            this.CloseServiceHost(this.echoHost);
        }

        protected override void StartSplashScreen()
        {
        }

        protected override void StateMachineStartup()
        {
        }

        protected override void WindowServiceStartup()
        {
        }

        protected override void ApplicationInitialize()
        {
        }

        protected override void QuitSplashScreen()
        {
        }

        protected override void ApplicationShutdown()
        {
        }

        protected override void StateMachineShutdown()
        {
        }

        /// <summary>
        /// Shared by both hosts, so sender is what tells the two apart. It is formatted into the
        /// line by its string form.
        /// </summary>
        private void OnFaulted(object sender, EventArgs e)
        {
            Logger.WriteInfo("{0} faulted", sender);
        }
    }
}
