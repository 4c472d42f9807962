/*
 * Wraps an ILogger so that every line it writes carries a prefix, and writes only when the verbose
 * flag is exactly true. Both null and false silence all output, errors included. Messages are
 * split on Environment.NewLine, and a message with more than one line is framed by star lines. The
 * exception overloads flatten aggregates and inner-exception chains into repeated calls to the
 * string overload.
 */
using GnetLogger;
using System;
using System.Linq;

namespace PriviNia.Partners.Sage300Cre
{
    public class Sage300CreLogger
    {
        /// <summary>
        /// Nullable, so null passed from a missing config silences output just as false does.
        /// </summary>
        private bool? VerboseLogging { get; set; }
        public ILogger Logger { get; set; }
        public string LoggerPrefix { get; set; }
        public Sage300CreLogger(ILogger logger, string loggerPrefix, bool? verboseLogging = false)
        {
            Logger = logger;
            LoggerPrefix = loggerPrefix;
            VerboseLogging = verboseLogging;
        }
        /// <summary>
        /// Forwards this instance's logger, prefix and flag to the static form, so the static and
        /// instance paths behave the same.
        /// </summary>
        public void SageDebug(string message)
        {
            Sage300CreLogger.SageDebugStatic(message, Logger, LoggerPrefix, VerboseLogging);
        }
        public static void SageDebugStatic(string message, ILogger logger, string loggerPrefix, bool? verboseLogging = false)
        {
            if (verboseLogging == true)
            {
                // Splits only on Environment.NewLine. On Windows, "a\r\nb" gives two lines framed
                // by star lines, while "a" gives one line and no frame.
                var lines = message.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
                bool moreThan1 = lines.Length > 1;
                if (moreThan1)
                {
                    logger.Debug($"{loggerPrefix}: ************************************************");
                }

                foreach (var content in lines)
                {
                    logger.Debug($"{loggerPrefix}: {content}");
                }

                if (moreThan1)
                {
                    logger.Debug($"{loggerPrefix}: ************************************************");
                }
            }
        }
        public void SageError(string message)
        {
            Sage300CreLogger.SageErrorStatic(message, Logger, LoggerPrefix, VerboseLogging);
        }
        /// <summary>
        /// Uses the exception overload, which flattens nested exceptions before logging.
        /// </summary>
        public void SageError(Exception exception)
        {
            SageErrorStatic(exception, Logger, LoggerPrefix, VerboseLogging);
        }
        /// <summary>
        /// Logs a start marker, then the aggregate itself, then its inner exceptions from last to
        /// first, then an end marker. Each entry includes the exception's ToString text, which
        /// usually spans several lines and so gets its own star frame.
        /// </summary>
        public static void SageAggregateErrorStatic(AggregateException exception, ILogger logger, string loggerPrefix, bool? verboseLogging = false)
        {
            if (exception == null)
            {
                // A null exception is logged as a message, not thrown.
                SageErrorStatic($"exception argument to SageErrorStatic was null", logger, loggerPrefix, verboseLogging);
                return;
            }

            SageErrorStatic("*** Start Aggregate Exception ***", logger, loggerPrefix, verboseLogging);
            SageErrorStatic($"Aggregate Exception Message: {exception.Message}{Environment.NewLine}{exception}", logger, loggerPrefix, verboseLogging);

            foreach (var innerException in exception.InnerExceptions.Reverse())
            {
                SageErrorStatic($"Inner Exception Message: {innerException.Message}{Environment.NewLine}{innerException}", logger, loggerPrefix, verboseLogging);
            }

            SageErrorStatic("*** End Aggregate Exception ***", logger, loggerPrefix, verboseLogging);
        }

        public static void SageErrorStatic(Exception exception, ILogger logger, string loggerPrefix, bool? verboseLogging = false)
        {
            if (exception == null)
            {
                SageErrorStatic($"exception argument to SageErrorStatic was null", logger, loggerPrefix, verboseLogging);
                return;
            }

            // The exact type is compared, so subclasses of AggregateException take the
            // chain-unwrap path below instead.
            if (exception.GetType() == typeof(AggregateException))
            {
                SageAggregateErrorStatic((AggregateException)exception, logger, loggerPrefix, verboseLogging);
                return;
            }

            SageErrorStatic("*** Start Inner Exception Unwrap ***", logger, loggerPrefix, verboseLogging);

            // Handle when AggregateException moves inner exception to base
            var exceptionUnwrap = new System.Collections.Generic.List<Exception>();
            for (Exception currentException = exception;
                currentException.InnerException != null;
                currentException = currentException.InnerException)
            {
                exceptionUnwrap.Add(currentException.InnerException);
            }
            exceptionUnwrap.Add(exception);
            exceptionUnwrap.Reverse();

            foreach (var currentException in exceptionUnwrap)
            {
                Sage300CreLogger.SageErrorStatic($"Exception Message: {currentException.Message}{Environment.NewLine}{currentException}",
                    logger, loggerPrefix, verboseLogging);
            }


            SageErrorStatic("*** End Inner Exception Unwrap ***", logger, loggerPrefix, verboseLogging);
        }

        /// <summary>
        /// Every other overload ends here, and this is the only place that writes through
        /// logger.Error.
        /// </summary>
        public static void SageErrorStatic(string message, ILogger logger, string loggerPrefix, bool? verboseLogging = false)
        {
            if (verboseLogging == true)
            {
                var lines = message.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
                bool moreThan1 = lines.Length > 1;
                if (moreThan1)
                {
                    logger.Error($"{loggerPrefix}: ************************************************");
                }

                foreach (var content in lines)
                {
                    logger.Error($"{loggerPrefix}: " + content);
                }

                if (moreThan1)
                {
                    logger.Error($"{loggerPrefix}: ************************************************");
                }
            }
        }
    }
}
