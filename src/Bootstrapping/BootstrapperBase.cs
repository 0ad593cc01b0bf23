namespace Dorbevio.API.Utilities.Utility.Bootstrapping
{
    using System;
    using System.Diagnostics;
    using System.Reflection;
    using System.ServiceModel;
    using Dorbevio.API.Tracing.Logging;

    /// <summary>
    /// Provides startup and shutdown operations for services.
    /// </summary>
    public abstract class BootstrapperBase
    {
        /// <summary>
        /// Hook for service specific splash screen operation.
        /// </summary>
        protected abstract void StartSplashScreen();

        /// <summary>
        /// Hook for service specific state machine operation.
        /// </summary>
        protected abstract void StateMachineStartup();

        /// <summary>
        /// Hook for service specific windows service startup.
        /// </summary>
        protected abstract void WindowServiceStartup();

        /// <summary>
        /// Hook for service specific service host startup.
        /// </summary>
        protected abstract void ServiceHostStartup();

        /// <summary>
        /// Hook for service specific application initialization code.
        /// </summary>
        protected abstract void ApplicationInitialize();

        /// <summary>
        /// Hook for service specific close splash screen operation.
        /// </summary>
        protected abstract void QuitSplashScreen();

        /// <summary>
        /// Hook for service specific application shutdown.
        /// </summary>
        protected abstract void ApplicationShutdown();

        /// <summary>
        /// Hook for service specific state machine shutdown.
        /// </summary>
        protected abstract void StateMachineShutdown();

        /// <summary>
        /// Hook for service specific service host shutdown.
        /// </summary>
        protected abstract void ServiceHostShutdown();

        /// <summary>
        /// One logger shared by all bootstrappers, created when the type is first used.
        /// </summary>
        protected static readonly ILog Logger = LogProvider.GetLoggerFor("Bootstrapper");

        /// <summary>
        /// Initializes a new instance of the <see cref="BootstrapperBase" /> class.
        /// </summary>
        protected BootstrapperBase()
        {
            // GetEntryAssembly is null when the process is not started from a managed executable,
            // so this constructor expects a normal executable host.
            var entry = Assembly.GetEntryAssembly();
            var version = FileVersionInfo.GetVersionInfo(entry.Location).ProductVersion;
            Logger.WriteInfo("Bootstrapping Application {0}. Version: {1}", entry.GetName().Name, version);
        }

        /// <summary>
        /// The startup operations for service.
        /// </summary>
        public void Startup()
        {
            // The order is fixed: state machine, then windows service, then service hosts, then
            // application init. Subclasses may depend on earlier hooks having run.
            this.StartSplashScreen();

            Logger.WriteInfo(">> StateMachineStartup");
            this.StateMachineStartup();
            Logger.WriteInfo("<< StateMachineStartup");
            // This hook and the splash-screen hooks are not wrapped in log markers, unlike the
            // others.
            this.WindowServiceStartup();

            Logger.WriteInfo(">> ServiceHostStartup");
            this.ServiceHostStartup();
            Logger.WriteInfo("<< ServiceHostStartup");

            Logger.WriteInfo(">> ApplicationInitialize");
            this.ApplicationInitialize();
            Logger.WriteInfo("<< ApplicationInitialize");

            this.QuitSplashScreen();
        }

        /// <summary>
        /// The shutdown operations for service.
        /// </summary>
        public void Shutdown()
        {
            // Shutdown runs roughly in reverse: application first, service hosts last, so hosts
            // keep serving while the state is torn down.
            Logger.WriteInfo(">> ApplicationShutdown");
            this.ApplicationShutdown();
            Logger.WriteInfo("<< ApplicationShutdown");

            Logger.WriteInfo(">> StateMachineShutdown");
            this.StateMachineShutdown();
            Logger.WriteInfo("<< StateMachineShutdown");

            Logger.WriteInfo(">> ServiceShutdown");
            this.ServiceHostShutdown();
            Logger.WriteInfo("<< ServiceShutdown");
            // This comes last so the shutdown hooks above can still log.
            LogProvider.ShutdownLogProvider();
        }

        /// <summary>
        /// Common procedure to open a <see cref="ServiceHost"/> with an error handler.
        /// </summary>
        /// <param name="serviceType">The type of the wcf service, must be an interface</param>
        /// <param name="faultedEventHandler">The error handler for the <see cref="ServiceHost" />.</param>
        /// <returns>
        /// Returns the opened <see cref="ServiceHost" />.
        /// </returns>
        protected ServiceHost OpenNewServiceHost(Type serviceType, EventHandler faultedEventHandler)
        {
            // Opens a host from configuration only. A failure in Open propagates and the handler
            // is never attached.
            Logger.WriteDebug("Opening ServiceHost {0}", serviceType);

            var serviceHost = new ServiceHost(serviceType);
            // Faulted is subscribed only after Open succeeds, so faults raised during opening do
            // not reach the handler.
            serviceHost.Open();
            if (faultedEventHandler != null)
            {
                serviceHost.Faulted += faultedEventHandler;
            }

            Logger.WriteDebug("{0} successfully opened", serviceType);

            return serviceHost;
        }

        /// <summary>
        /// Same as the overload above, but uses baseAddress when one is given. A blank or
        /// unparsable address falls back to the configured addresses instead of failing.
        /// </summary>
        protected ServiceHost OpenNewServiceHost(Type serviceType, string baseAddress, EventHandler faultedEventHandler)
        {
            Logger.WriteDebug("Opening ServiceHost {0}", serviceType);

            ServiceHost serviceHost;

            try
            {
                if (!string.IsNullOrWhiteSpace(baseAddress))
                {
                    // new Uri throws on a malformed string, which the catch below turns into the
                    // fallback.
                    serviceHost = new ServiceHost(serviceType, new Uri(baseAddress));
                }
                else
                {
                    Logger.WriteDebug("Custom base address " + baseAddress + " is invalid.");
                    serviceHost = new ServiceHost(serviceType);
                }
            }
            catch (Exception)
            {
                Logger.WriteDebug("Unable to add custom base address " + baseAddress + ".");
                serviceHost = new ServiceHost(serviceType);
            }

            serviceHost.Open();
            if (faultedEventHandler != null)
            {
                serviceHost.Faulted += faultedEventHandler;
            }

            Logger.WriteDebug("{0} successfully opened", serviceType);

            return serviceHost;
        }

        /// <summary>
        /// Common procedure to close a <see cref="ServiceHost"/>.
        /// </summary>
        /// <param name="serviceHost">The <see cref="ServiceHost" /> object to close.</param>
        protected void CloseServiceHost(ServiceHost serviceHost)
        {
            // The type is read before closing so both log lines can name it; it is null when no
            // host is given.
            var serviceType = serviceHost != null ? serviceHost.Description.ServiceType : null;

            Logger.WriteDebug("Closing ServiceHost {0}", serviceType);

            if (serviceHost != null)
            {
                // Close throws on a faulted host, so a faulted one is aborted instead.
                if (serviceHost.State == CommunicationState.Faulted)
                {
                    serviceHost.Abort();
                }
                else
                {
                    serviceHost.Close();
                }

                // This clears only the local parameter; the caller's reference still points to the
                // closed host.
                serviceHost = null;
            }

            Logger.WriteDebug("{0} successfully closed", serviceType);
        }
    }
}
