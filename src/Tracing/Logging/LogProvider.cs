namespace Dorbevio.API.Tracing.Logging
{
    using System;

    /// <summary>
    /// Hands out loggers that write to standard error, so standard output stays the program's own.
    /// </summary>
    public static class LogProvider
    {
        /// <summary>
        /// Gets a logger with the given name.
        /// </summary>
        /// <param name="name">The name shown on each line.</param>
        /// <returns>The <see cref="ILog"/> for that name.</returns>
        public static ILog GetLoggerFor(string name)
        {
            return new StandardErrorLog(name);
        }

        /// <summary>
        /// Gets a logger named after the full name of the given type.
        /// </summary>
        /// <param name="type">The type that logs.</param>
        /// <returns>The <see cref="ILog"/> for that type.</returns>
        public static ILog GetLoggerFor(Type type)
        {
            return GetLoggerFor(type.FullName);
        }

        /// <summary>
        /// Flushes what the loggers have written.
        /// </summary>
        public static void ShutdownLogProvider()
        {
            Console.Error.Flush();
        }
    }
}
