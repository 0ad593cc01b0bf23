namespace Dorbevio.API.Tracing.Logging
{
    using System;
    using System.Globalization;

    /// <summary>
    /// Writes one line per call to standard error: time, level, logger name and message.
    /// </summary>
    internal class StandardErrorLog : ILog
    {
        private readonly string name;

        public StandardErrorLog(string name)
        {
            this.name = name;
        }

        public void WriteDebug(string format, params object[] args)
        {
            this.Write("DEBUG", format, args);
        }

        public void WriteInfo(string format, params object[] args)
        {
            this.Write("INFO", format, args);
        }

        public void WriteErrorException(Exception exception, string format, params object[] args)
        {
            this.Write("ERROR", format, args, exception);
        }

        private void Write(string level, string format, object[] args, Exception exception = null)
        {
            // Callers also pass finished text built by concatenation, which may hold braces, so
            // it is formatted only when there are values to put in.
            var message = args != null && args.Length > 0 ? string.Format(format, args) : format;
            var line = string.Format(
                CultureInfo.InvariantCulture,
                "{0:yyyy-MM-dd HH:mm:ss.fff} {1} {2} {3}",
                DateTime.Now,
                level,
                this.name,
                message);
            if (exception != null)
            {
                line += Environment.NewLine + exception;
            }

            Console.Error.WriteLine(line);
        }
    }
}
