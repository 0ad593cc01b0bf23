/*
 * Opens, closes and aborts WCF client channels whose endpoints are named in configuration, logging
 * each step through one shared static logger. The three creation methods follow one pattern: build
 * a factory from the endpoint configuration name, create a channel, hook the factory's abort to
 * the channel's Closed event, open with a three-second timeout, and on failure abort whatever was
 * built and rethrow. One variant rewrites the host part of the configured address before creating
 * the channel. The close and abort helpers cast their argument to IChannel and rethrow any failure
 * after logging it.
 */
using System;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Dorbevio.API.Tracing.Logging;

namespace Dorbevio.API.Utilities.Utility.WCF
{
    public static class WcfChannelFactory
    {
        private static readonly ILog Logger = LogProvider.GetLoggerFor(typeof (WcfChannelFactory));

        /// <summary>
        /// Closes a WCF communication object. Should be used only if an open call errorred out.
        /// In other cases, use proper dispose and flow.
        /// </summary>
        public static void CloseCommunicationObject(object communicationObject)
        {
            // Delegates with TimeSpan.Zero, so no time is given to finish the close.
            CloseCommunicationObject(communicationObject, TimeSpan.Zero);
        }

        /// <summary>
        /// Closes a WCF communication object with timeout. Should be used only if an open call errorred out.
        /// In other cases, use proper dispose and flow.
        /// </summary>
        public static void CloseCommunicationObject(object communicationObject, TimeSpan timeout)
        {
            Logger.WriteInfo(MethodBase.GetCurrentMethod().Name);
            // The cast sits inside the try, so a non-IChannel argument (InvalidCastException) or a
            // null one (NullReferenceException) is logged and rethrown like any close failure.
            try
            {
                Logger.WriteInfo("Closing channel " + communicationObject + " with timeout" + timeout);
                ((IChannel) communicationObject).Close(timeout);
                Logger.WriteInfo("Channel successfully closed");
            }
            catch (Exception ex)
            {
                Logger.WriteErrorException(ex, string.Empty);
                // Bare throw keeps the original stack trace after logging.
                throw;
            }
        }

        /// <summary>
        /// Aborts WCF communication object.
        /// </summary>
        public static void AbortCommunicationObject(object communicationObject)
        {
            Logger.WriteInfo(MethodBase.GetCurrentMethod().Name);
            try
            {
                Logger.WriteInfo("Aborting channel " + communicationObject);
                ((IChannel) communicationObject).Abort();
                Logger.WriteInfo("Channel successfully aborted");
            }
            catch (Exception ex)
            {
                Logger.WriteErrorException(ex, string.Empty);
                throw;
            }
        }

        /// <summary>
        /// Creates a WCF communication object for the given service.
        /// </summary>
        public static T GetCommunicationObject<T>(string serviceName)
        {
            Logger.WriteInfo(MethodBase.GetCurrentMethod().Name);
            // Both are declared outside the try so the catch can release whatever was created
            // before the failure.
            var service = default(T);
            ChannelFactory<T> channelFactory = null;

            try
            {
                Logger.WriteInfo("Opening channel to " + serviceName);
                // serviceName is the endpoint configuration name that ChannelFactory looks up in
                // the application config.
                channelFactory = new ChannelFactory<T>(serviceName);
                service = channelFactory.CreateChannel();
                // The factory is released with its channel, whether that is closed or aborted.
                ((ICommunicationObject) service).Closed += (sender, args) => channelFactory.Abort();
                ((ICommunicationObject) service).Open(TimeSpan.FromMilliseconds(3000));
                Logger.WriteInfo("Channel successfully opened");
            }
            catch (Exception ex)
            {
                Logger.WriteErrorException(ex, string.Empty);
                // service is non-null only if CreateChannel succeeded; aborting it raises Closed,
                // which also aborts the factory through the handler.
                if (service != null)
                {
                    ((ICommunicationObject) service).Abort();
                }

                // Covers failures where no channel exists yet to abort the factory through its
                // Closed handler, such as CreateChannel throwing.
                if (channelFactory != null)
                {
                    channelFactory.Abort();
                }

                throw ;
            }

            // The channel is returned open; the caller owns it, and closing or aborting it also
            // releases the factory.
            return service;
        }

        /// <summary>
        /// Creates a duplex WCF communication object for the given service.
        /// </summary>
        public static T GetDuplexCommunicationObject<T>(string serviceName, object duplexCallback)
        {
            Logger.WriteInfo(MethodBase.GetCurrentMethod().Name);
            var service = default(T);
            DuplexChannelFactory<T> channelFactory = null;

            try
            {
                Logger.WriteInfo("Opening channel to " + serviceName);
                // The callback is wrapped in an InstanceContext so calls the service sends back
                // are dispatched to that object.
                channelFactory = new DuplexChannelFactory<T>(new InstanceContext(duplexCallback), serviceName);
                service = channelFactory.CreateChannel();
                // The factory is released with its channel, whether that is closed or aborted.
                ((ICommunicationObject) service).Closed += (sender, args) => channelFactory.Abort();
                ((ICommunicationObject) service).Open(TimeSpan.FromMilliseconds(3000));
                Logger.WriteInfo("Channel successfully opened");
            }
            catch (Exception ex)
            {
                Logger.WriteErrorException(ex, string.Empty);
                if (service != null)
                {
                    ((ICommunicationObject) service).Abort();
                }

                if (channelFactory != null)
                {
                    channelFactory.Abort();
                }

                throw;
            }

            return service;
        }

        /// <summary>
        /// Creates a WCF communication object for the given endpoint. Useful for scale-out maintaining sticky sessions
        /// </summary>
        public static T GetCommunicationObjectOverrideHostName<T>(string serviceName, string hostName)
        {
            Logger.WriteInfo(MethodBase.GetCurrentMethod().Name);
            var service = default(T);
            ChannelFactory<T> channelFactory = null;

            try
            {
                Logger.WriteInfo("Creating channel of type " + typeof (T) + " to host " + hostName);
                channelFactory = new ChannelFactory<T>(serviceName);

                string address;

                // An empty configured address is turned into an exception, which the catch below
                // logs before aborting the factory.
                if (channelFactory.Endpoint.Address.ToString().Length > 0)
                {
                    var fullConfigAddress = channelFactory.Endpoint.Address.ToString();
                    var hostNameIndex =
                        fullConfigAddress.IndexOf("://", StringComparison.Ordinal) + 3;
                    // With a port the host ends at the next ':', otherwise at the next '/'.
                    var endOfHostIndex = fullConfigAddress.Substring(hostNameIndex).Contains(':')
                        ? fullConfigAddress.IndexOf(':', hostNameIndex)
                        : fullConfigAddress.IndexOf('/', hostNameIndex);

                    address = fullConfigAddress.Remove(hostNameIndex, endOfHostIndex - hostNameIndex);
                    address = address.Insert(hostNameIndex, hostName); 
                }
                else
                {
                    throw new Exception("Could not resolve address from config");
                }

                Logger.WriteInfo("Using Address " + address);
                // The address is replaced before CreateChannel so the channel targets the chosen
                // host while the binding and contract still come from config.
                channelFactory.Endpoint.Address = new EndpointAddress(address);
                service = channelFactory.CreateChannel();
                // The factory is released with its channel, whether that is closed or aborted.
                ((ICommunicationObject) service).Closed += (sender, args) => channelFactory.Abort();
                ((ICommunicationObject)service).Open(TimeSpan.FromMilliseconds(3000));
                Logger.WriteInfo("Channel successfully opened");
            }
            catch (Exception ex)
            {
                Logger.WriteErrorException(ex, string.Empty);
                if (service != null)
                {
                    ((ICommunicationObject) service).Abort();
                }

                if (channelFactory != null)
                {
                    channelFactory.Abort();
                }

                throw;
            }

            return service;
        }
    }
}
