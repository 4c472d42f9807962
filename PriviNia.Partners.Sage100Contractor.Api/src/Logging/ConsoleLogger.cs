/*
 * An ILogger that writes every message to standard output with no level prefix, so all levels look
 * alike on the console. The plain level methods also print the exception's full ToString text when
 * one is given. The Format variants print the template string alone without applying args, and
 * every method ignores the log context. Dispose does nothing.
 */
using System;

namespace PriviNia.Partners.Sage100Contractor.Api.Logging
{
    public class ConsoleLogger : ILogger
	{
		public void Debug(object msg, Exception ex = null, ILogContext lg = null)
		{
			// Console.WriteLine(object) prints msg.ToString(), or an empty line when msg is null.
			Console.WriteLine(msg);
			if (ex != null) Console.WriteLine(ex.ToString());
		}

		/// <summary>
		/// Placeholders such as {0} stay in the output as written, since args is never passed to
		/// string.Format.
		/// </summary>
		public void DebugFormat(string msg, params object[] args)
		{
			Console.WriteLine(msg);
		}

		public void DebugFormat(ILogContext lg, string msg, params object[] args)
		{
			Console.WriteLine(msg);
		}

		/// <summary>
		/// Same output as the params overload; this signature takes args as a plain array so the
		/// optional context can come last.
		/// </summary>
		public void DebugFormat(string msg, object[] args, ILogContext lg = null)
		{
			Console.WriteLine(msg);
		}

		/// <summary>
		/// Error and the other levels behave exactly like Debug; nothing marks the level in the
		/// output.
		/// </summary>
		public void Error(object msg, Exception ex = null, ILogContext lg = null)
		{
			Console.WriteLine(msg);
			if (ex != null) Console.WriteLine(ex.ToString());
		}

		public void ErrorFormat(string msg, params object[] args)
		{
			Console.WriteLine(msg);
		}

		public void ErrorFormat(ILogContext lg, string msg, params object[] args)
		{
			Console.WriteLine(msg);
		}

		public void ErrorFormat(string msg, object[] args, ILogContext lg = null)
		{
			Console.WriteLine(msg);
		}

		public void Info(object msg, Exception ex = null, ILogContext lg = null)
		{
			Console.WriteLine(msg);
			if (ex != null) Console.WriteLine(ex.ToString());
		}

		public void InfoFormat(string msg, params object[] args)
		{
			Console.WriteLine(msg);
		}

		public void InfoFormat(ILogContext lg, string msg, params object[] args)
		{
			Console.WriteLine(msg);
		}

		public void InfoFormat(string msg, object[] args, ILogContext lg = null)
		{
			Console.WriteLine(msg);
		}

		public void Warn(object msg, Exception ex = null, ILogContext lg = null)
		{
			Console.WriteLine(msg);
			if (ex != null) Console.WriteLine(ex.ToString());
		}

		public void WarnFormat(string msg, params object[] args)
		{
			Console.WriteLine(msg);
		}

		public void WarnFormat(ILogContext lg, string msg, params object[] args)
		{
			Console.WriteLine(msg);
		}

		public void WarnFormat(string msg, object[] args, ILogContext lg = null)
		{
			Console.WriteLine(msg);
		}

		public void Critical(object msg, Exception ex = null, ILogContext lg = null)
		{
			Console.WriteLine(msg);
			if (ex != null) Console.WriteLine(ex.ToString());
		}

		public void CriticalFormat(string msg, params object[] args)
		{
			Console.WriteLine(msg);
		}

		public void CriticalFormat(ILogContext lg, string msg, params object[] args)
		{
			Console.WriteLine(msg);
		}

		public void CriticalFormat(string msg, object[] args, ILogContext lg = null)
		{
			Console.WriteLine(msg);
		}

		public void Trace(object msg, Exception ex = null, ILogContext lg = null)
		{
			Console.WriteLine(msg);
			if (ex != null) Console.WriteLine(ex.ToString());
		}

		public void TraceFormat(string msg, params object[] args)
		{
			Console.WriteLine(msg);
		}

		public void TraceFormat(ILogContext lg, string msg, params object[] args)
		{
			Console.WriteLine(msg);
		}

		public void TraceFormat(string msg, object[] args, ILogContext lg = null)
		{
			Console.WriteLine(msg);
		}

		/// <summary>
		/// Holds no resources, so there is nothing to release.
		/// </summary>
		public void Dispose()
		{
		}
	}
}
