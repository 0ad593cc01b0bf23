namespace Dorbevio.API.Utilities.Utility.WCF
{
    using System;
    using System.ServiceModel;

    /// <summary>
    /// Runs one duplex WCF call per factory, with callbacks sent to the given instance.
    /// </summary>
    public class DuplexServiceHelper
    {

        /// <summary>
        /// Calls a method of a service and returns its result
        /// </summary>
        /// <typeparam name="T"> Service (interface)</typeparam>
        /// <typeparam name="TResult">Return type ()</typeparam>
        /// <param name="work">Action to execute</param>
        /// <param name="duplexCallbackInstance"> callback object, e.g. "this"</param>
        public static TResult DoOperation<T, TResult, TDuplex>(Func<T, TResult> work, TDuplex duplexCallbackInstance)
        {
            //For each service call, an instance of the ChannelFactory class must be created and opened,
            // using the CreateChannel method to create the WCF channel and the Close method to close it.

            DuplexChannelFactory<T> channelFactory = new DuplexChannelFactory<T>(new InstanceContext(duplexCallbackInstance), "*");
            // "*" picks the single client endpoint in configuration for the contract; several
            // matching endpoints make the constructor throw.
            try
            {
                // use service
                T Client = channelFactory.CreateChannel();
                return work(Client);
            }
            catch
            {
                // Abort drops the factory and its channel without a graceful close after a failure.
                // The finally block then calls Close on the aborted factory.
                channelFactory.Abort();

                // Rethrow
                throw;
            }
            finally
            {
                channelFactory.Close();
            }
        }

        /// <summary>
        /// Calls a method of a service and returns its result
        /// </summary>
        /// <typeparam name="T"> Service (interface)</typeparam>
        /// <typeparam name="TResult">Return type</typeparam>
        /// <param name="work">Action to execute</param>
        /// <param name="duplexCallbackInstance"> callback object, e.g. "this"</param>
        /// <param name="destinationDnsHostName">the hostname of the service machine.
        /// Does not support impersonation for {host} or localhost name in endpoint cfg file. Also does not support multiple hosts.
        /// given {host} machinename will be replaced by "hostdnsname"</param>
        /// <returns></returns>
        public static TResult DoOperation<T, TResult, TDuplex>(Func<T, TResult> work, TDuplex duplexCallbackInstance, string destinationDnsHostName)
        {
            //For each service call, an instance of the ChannelFactory class must be created and opened,
            // using the CreateChannel method to create the WCF channel and the Close method to close it.

            DuplexChannelFactory<T> channelFactory = new DuplexChannelFactory<T>(new InstanceContext(duplexCallbackInstance), "*");
            try
            {
                // Only the host is replaced; scheme, port, path and query are kept from the
                // configured address. Endpoint identity is rebuilt without the configured one.
                channelFactory.Endpoint.Address = new EndpointAddress(GetUri(destinationDnsHostName, channelFactory.Endpoint.Address.Uri).ToString());

                // use service
                T Client = channelFactory.CreateChannel();
                return work(Client);

            }
            catch
            {
                channelFactory.Abort();

                // Rethrow
                throw;
            }
            finally
            {
                channelFactory.Close();
            }
        }

        /// <summary>
        /// Calls a method of a service
        /// </summary>
        /// <typeparam name="T">Service (interface)</typeparam>
        /// <param name="work">Action to execute</param>
        /// <param name="duplexCallbackInstance"> callback object, e.g. "this"</param>
        /// <param name="destinationDnsHostName">the hostname of the service machine.
        /// Does not support impersonation for {host} or localhost name in endpoint cfg file. Also does not support multiple hosts.
        /// given {host} machinename will be replaced by "hostdnsname"</param>
        /// <returns></returns>
        public static void DoOperation<T, TDuplex>(Action<T> work, TDuplex duplexCallbackInstance, string destinationDnsHostName)
        {
            //For each service call, an instance of the ChannelFactory class must be created and opened,
            // using the CreateChannel method to create the WCF channel and the Close method to close it.

            DuplexChannelFactory<T> channelFactory = new DuplexChannelFactory<T>(new InstanceContext(duplexCallbackInstance), "*");
            try
            {
                channelFactory.Endpoint.Address = new EndpointAddress(GetUri(destinationDnsHostName, channelFactory.Endpoint.Address.Uri).ToString());

                // use service
                T Client = channelFactory.CreateChannel();
                work(Client);
            }
            catch
            {
                channelFactory.Abort();

                // Rethrow
                throw;
            }
            finally
            {
                channelFactory.Close();
            }
        }

        /// <summary>
        /// Calls a method of a service
        /// </summary>
        /// <typeparam name="T"> Service (interface)</typeparam>
        /// <param name="work">Action to execute</param>
        /// <param name="duplexCallbackInstance"> callback object, e.g. "this"</param>
        public static void DoOperation<T, TDuplex>(Action<T> work, TDuplex duplexCallbackInstance)
        {
            //For each service call, an instance of the ChannelFactory class must be created and opened,
            // using the CreateChannel method to create the WCF channel and the Close method to close it.

            DuplexChannelFactory<T> channelFactory = new DuplexChannelFactory<T>(new InstanceContext(duplexCallbackInstance), "*");
            try
            {
                // use service
                T Client = channelFactory.CreateChannel();
                work(Client);
            }
            catch
            {
                channelFactory.Abort();

                // Rethrow
                throw;
            }
            finally
            {
                channelFactory.Close();
            }
        }

        internal static Uri GetUri(string destinationDnsHostName, Uri uri)
        {
            UriBuilder uriBuilder = new UriBuilder();

            if (string.IsNullOrEmpty(destinationDnsHostName))
            {
                destinationDnsHostName = uri.Host;
            }

            uriBuilder.Host = destinationDnsHostName;
            uriBuilder.Port = uri.Port;
            uriBuilder.Path = uri.AbsolutePath;
            uriBuilder.Query = uri.Query.TrimStart('?');
            uriBuilder.Scheme = uri.Scheme;

            return uriBuilder.Uri;
        }
    }
}
