namespace Dorbevio.API.Utilities.Utility.WCF
{
    using System;
    using System.ServiceModel;

    /// <summary>
    /// Runs one WCF call per call, creating and closing its own ChannelFactory each time.
    /// </summary>
    public class ServiceHelper
    {

        /// <summary>
        /// Calls a method of a service and returns its result
        /// </summary>
        /// <typeparam name="T"> Service (interface)</typeparam>
        /// <typeparam name="TResult">Return type (e.g. DataTable or whatever)</typeparam>
        /// <param name="work">Action to execute</param>
        /// <returns></returns>
        public static TResult DoOperation<T, TResult>(Func<T, TResult> work)
        {
            //For each service call, an instance of the ChannelFactory class must be created and opened,
            // using the CreateChannel method to create the WCF channel and the Close method to close it.

            ChannelFactory<T> channelFactory = new ChannelFactory<T>("*");
            // "*" requires exactly one configured client endpoint for contract T.
            try
            {
                // use service
                T Client = channelFactory.CreateChannel();
                return work(Client);
            }
            catch
            {
                // Abort releases the factory after a failure. The exception is then rethrown
                // unchanged.
                channelFactory.Abort();

                // Rethrow
                throw;
            }
            finally
            {
                // Close also runs after Abort and after a normal return.
                channelFactory.Close();
            }
        }

        /// <summary>
        /// Calls a method of a service and returns its result
        /// </summary>
        /// <typeparam name="T"> Service (interface)</typeparam>
        /// <typeparam name="TResult">Return type (e.g. DataTable or whatever)</typeparam>
        /// <param name="work">Action to execute</param>
        /// <param name="destinationDnsHostName">the hostname of the service machine.
        /// Does not support impersonation for {host} or localhost name in endpoint cfg file. Also does not support multiple hosts.
        /// given {host} machinename will be replaced by "hostdnsname"</param>
        /// <returns></returns>
        public static TResult DoOperation<T, TResult>(Func<T, TResult> work, string destinationDnsHostName)
        {
            //For each service call, an instance of the ChannelFactory class must be created and opened,
            // using the CreateChannel method to create the WCF channel and the Close method to close it.

            ChannelFactory<T> channelFactory = new ChannelFactory<T>("*");
            try
            {
                // Only the host changes; the configured scheme, port and path stay.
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
        /// <param name="destinationDnsHostName">the hostname of the service machine.
        /// Does not support impersonation for {host} or localhost name in endpoint cfg file. Also does not support multiple hosts.
        /// given {host} machinename will be replaced by "hostdnsname"</param>
        /// <returns></returns>
        public static void DoOperation<T>(Action<T> work, string destinationDnsHostName)
        {
            //For each service call, an instance of the ChannelFactory class must be created and opened,
            // using the CreateChannel method to create the WCF channel and the Close method to close it.

            ChannelFactory<T> channelFactory = new ChannelFactory<T>("*");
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
        /// <returns></returns>
        public static void DoOperation<T>(Action<T> work)
        {
            //For each service call, an instance of the ChannelFactory class must be created and opened,
            // using the CreateChannel method to create the WCF channel and the Close method to close it.

            ChannelFactory<T> channelFactory = new ChannelFactory<T>("*");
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

        /// <summary>
        /// Duplicates DuplexServiceHelper.GetUri: a blank name keeps the configured host.
        /// </summary>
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
