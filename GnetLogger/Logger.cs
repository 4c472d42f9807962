// GnetLogger: the maker's logging library, which no registry serves. Only the members that the
// project calls, writing through log4net.
using System;
using System.IO;
using GnetLogger.Models;
using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Layout;
using log4net.Repository.Hierarchy;

namespace GnetLogger
{
    /// <summary>
    /// The levels run in rising severity, with All and Off at the ends; ToLevel maps each one to
    /// the log4net level of the same name.
    /// </summary>
    public enum LogLevel { All, Trace, Debug, Info, Warn, Error, Critical, Off }

    /// <summary>
    /// Only the format overloads that take a LogContext pass one on; the others rely on the context
    /// given to the constructor.
    /// </summary>
    public interface ILogger
    {
        void Trace(object message, Exception exception = null, LogContext logContext = null);
        void Debug(object message, Exception exception = null, LogContext logContext = null);
        void Info(object message, Exception exception = null, LogContext logContext = null);
        void Warn(object message, Exception exception = null, LogContext logContext = null);
        void Error(object message, Exception exception = null, LogContext logContext = null);
        void Critical(object message, Exception exception = null, LogContext logContext = null);
        void TraceFormat(string format, params object[] args);
        void DebugFormat(string format, params object[] args);
        void InfoFormat(string format, params object[] args);
        void WarnFormat(string format, params object[] args);
        void ErrorFormat(string format, params object[] args);
        void TraceFormat(LogContext logContext, string format, params object[] args);
        void DebugFormat(LogContext logContext, string format, params object[] args);
        void InfoFormat(LogContext logContext, string format, params object[] args);
        void WarnFormat(LogContext logContext, string format, params object[] args);
        void ErrorFormat(LogContext logContext, string format, params object[] args);
    }

    public class Logger : ILogger
    {
        /// <summary>
        /// One layout is shared by the console, file and UDP appenders: date, thread in brackets,
        /// level padded to five characters, logger name, message, then any exception.
        /// </summary>
        private const string Pattern = "%date [%thread] %-5level %logger - %message%newline%exception";
        private readonly ILog _log;
        /// <summary>
        /// This is the fallback context, used when a call passes none.
        /// </summary>
        private readonly LogContext _logContext;

        public Logger(Type type) : this(type, (LogContext)null) { }

        public Logger(Type type, LogContext logContext)
        {
            // A null type falls back to a logger named after this class.
            _log = LogManager.GetLogger(type ?? typeof(Logger));
            _logContext = logContext;
        }

        /// <summary>
        /// The logger is looked up by name in this assembly's repository, falling back to the
        /// type's full name and then to "Logger"; no default context is set.
        /// </summary>
        public Logger(Type type, string name)
        {
            _log = LogManager.GetLogger(typeof(Logger).Assembly, name ?? type?.FullName ?? nameof(Logger));
        }

        /// <summary>Reads the log4net section of the program's config; without one, logs to the console.</summary>
        public static void Init()
        {
            // The program's config file is used only if its text contains a log4net section.
            // Otherwise a console appender is added, but only if the repository is not yet
            // configured, so calling Init again does not add a second one.
            var config = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
            if (config != null && File.Exists(config) && File.ReadAllText(config).Contains("<log4net"))
                XmlConfigurator.Configure(new FileInfo(config));
            else if (!LogManager.GetRepository().Configured)
                BasicConfigurator.Configure(new ConsoleAppender { Layout = new PatternLayout(Pattern) });
        }

        public void TurnOnFileLogger(string folder)
        {
            // The file is named after the logger, so folder "logs" and logger "Jobs.Sync" give
            // logs/Jobs.Sync.log, and AppendToFile keeps earlier lines across runs.
            var appender = new RollingFileAppender
            {
                File = Path.Combine(folder, _log.Logger.Name + ".log"),
                AppendToFile = true,
                Layout = new PatternLayout(Pattern)
            };
            // log4net appenders apply their settings in ActivateOptions, so this call has to come
            // after the properties are set and before the appender is attached.
            appender.ActivateOptions();
            AddAppender(appender);
        }

        public void TurnOnUdpLogger(LogLevel level, string remoteAddress, string applicationName)
        {
            // An empty address turns UDP logging off without any error.
            if (string.IsNullOrEmpty(remoteAddress))
                return;
            // The host name is resolved and its first address is used. The threshold drops events
            // below the given level, so Warn drops Info.
            var appender = new UdpAppender
            {
                RemoteAddress = System.Net.Dns.GetHostAddresses(remoteAddress)[0],
                RemotePort = 8080,
                Name = applicationName,
                Threshold = ToLevel(level),
                Layout = new PatternLayout(Pattern)
            };
            appender.ActivateOptions();
            AddAppender(appender);
        }

        public void TurnOnExceptionCatchingForAppDomain(AppDomain domain)
        {
            // If the thrown object is not an Exception, the cast gives null and only the message
            // is logged. Each call adds one more handler.
            domain.UnhandledException += (sender, e) => Critical("Unhandled exception", e.ExceptionObject as Exception);
        }

        public void SendImportantMessage(string message, LogLevel level, string source)
        {
            var log4netLevel = ToLevel(level);
            // All means nothing as the level of a single event, so it is sent at Notice, which
            // log4net ranks between Info and Warn.
            _log.Logger.Log(typeof(Logger), log4netLevel == log4net.Core.Level.All ? log4net.Core.Level.Notice : log4netLevel, $"{source}: {message}", null);
        }

        private void AddAppender(IAppender appender)
        {
            // The cast relies on log4net's default hierarchy repository. Marking that repository
            // configured matters because Init checks this flag before it adds its console
            // appender.
            var logger = (log4net.Repository.Hierarchy.Logger)_log.Logger;
            logger.AddAppender(appender);
            ((Hierarchy)logger.Repository).Configured = true;
        }

        private static log4net.Core.Level ToLevel(LogLevel level)
        {
            switch (level)
            {
                case LogLevel.Trace: return log4net.Core.Level.Trace;
                case LogLevel.Debug: return log4net.Core.Level.Debug;
                case LogLevel.Info: return log4net.Core.Level.Info;
                case LogLevel.Warn: return log4net.Core.Level.Warn;
                case LogLevel.Error: return log4net.Core.Level.Error;
                case LogLevel.Critical: return log4net.Core.Level.Critical;
                case LogLevel.Off: return log4net.Core.Level.Off;
                // LogLevel.All, and any value not listed, maps to log4net's All.
                default: return log4net.Core.Level.All;
            }
        }

        private void Write(log4net.Core.Level level, object message, Exception exception, LogContext logContext)
        {
            // A context passed with the call takes the place of the constructor's context.
            var context = logContext ?? _logContext;
            // With jobid "7", metadataid 3 and OrganizationId 5, the message "done" is logged as
            // "[job 7, metadata 3, organization 5] done".
            _log.Logger.Log(typeof(Logger), level, context == null ? message : $"{context} {message}", exception);
        }

        public void Trace(object message, Exception exception = null, LogContext logContext = null) => Write(log4net.Core.Level.Trace, message, exception, logContext);
        public void Debug(object message, Exception exception = null, LogContext logContext = null) => Write(log4net.Core.Level.Debug, message, exception, logContext);
        public void Info(object message, Exception exception = null, LogContext logContext = null) => Write(log4net.Core.Level.Info, message, exception, logContext);
        public void Warn(object message, Exception exception = null, LogContext logContext = null) => Write(log4net.Core.Level.Warn, message, exception, logContext);
        public void Error(object message, Exception exception = null, LogContext logContext = null) => Write(log4net.Core.Level.Error, message, exception, logContext);
        public void Critical(object message, Exception exception = null, LogContext logContext = null) => Write(log4net.Core.Level.Critical, message, exception, logContext);
        /// <summary>
        /// These overloads pass no context, so Write falls back to the constructor's context, if
        /// there is one.
        /// </summary>
        public void TraceFormat(string format, params object[] args) => Trace(string.Format(format, args));
        public void DebugFormat(string format, params object[] args) => Debug(string.Format(format, args));
        public void InfoFormat(string format, params object[] args) => Info(string.Format(format, args));
        public void WarnFormat(string format, params object[] args) => Warn(string.Format(format, args));
        public void ErrorFormat(string format, params object[] args) => Error(string.Format(format, args));
        /// <summary>
        /// These overloads pass the given context, and a null one still falls back to the
        /// constructor's context.
        /// </summary>
        public void TraceFormat(LogContext logContext, string format, params object[] args) => Trace(string.Format(format, args), null, logContext);
        public void DebugFormat(LogContext logContext, string format, params object[] args) => Debug(string.Format(format, args), null, logContext);
        public void InfoFormat(LogContext logContext, string format, params object[] args) => Info(string.Format(format, args), null, logContext);
        public void WarnFormat(LogContext logContext, string format, params object[] args) => Warn(string.Format(format, args), null, logContext);
        public void ErrorFormat(LogContext logContext, string format, params object[] args) => Error(string.Format(format, args), null, logContext);
    }
}

namespace GnetLogger.Models
{
    /// <summary>What a log line is about: the job, the metadata row and the organization.</summary>
    public class LogContext
    {
        public string jobid { get; set; }
        public int metadataid { get; set; }
        public int OrganizationId { get; set; }

        /// <summary>
        /// An unset jobid renders as empty text, for example "[job , metadata 0, organization 0]".
        /// </summary>
        public override string ToString() => $"[job {jobid}, metadata {metadataid}, organization {OrganizationId}]";
    }
}
