namespace Dorbevio.API.Tracing.Logging
{
    using System;

    /// <summary>
    /// Writes log lines for one named logger.
    /// </summary>
    public interface ILog
    {
        /// <summary>
        /// Writes a debug line.
        /// </summary>
        /// <param name="format">The message, or a composite format string when args are given.</param>
        /// <param name="args">The values to format into the message.</param>
        void WriteDebug(string format, params object[] args);

        /// <summary>
        /// Writes an info line.
        /// </summary>
        /// <param name="format">The message, or a composite format string when args are given.</param>
        /// <param name="args">The values to format into the message.</param>
        void WriteInfo(string format, params object[] args);

        /// <summary>
        /// Writes an error line followed by the exception.
        /// </summary>
        /// <param name="exception">The exception to log.</param>
        /// <param name="format">The message, or a composite format string when args are given.</param>
        /// <param name="args">The values to format into the message.</param>
        void WriteErrorException(Exception exception, string format, params object[] args);
    }
}
