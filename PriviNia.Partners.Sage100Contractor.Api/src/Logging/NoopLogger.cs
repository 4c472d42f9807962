/*
 * An ILogger whose every method, including Dispose, has an empty body, so nothing is written at
 * any level, even for errors with exceptions. Code can pass it wherever a logger is required but
 * no output is wanted, which avoids null checks around each log call.
 */
using System;

namespace PriviNia.Partners.Sage100Contractor.Api.Logging
{
	public class NoopLogger : ILogger
	{
		/// <summary>
		/// Exceptions passed here are dropped along with the message, so failures logged only
		/// through this instance leave no trace.
		/// </summary>
		public void Debug(object msg, Exception ex = null, ILogContext lg = null)
		{
		}

		public void DebugFormat(string msg, params object[] args)
		{
		}

		public void DebugFormat(ILogContext lg, string msg, params object[] args)
		{
		}

		public void DebugFormat(string msg, object[] args, ILogContext lg = null)
		{
		}

		public void Error(object msg, Exception ex = null, ILogContext lg = null)
		{
		}

		public void ErrorFormat(string msg, params object[] args)
		{
		}

		public void ErrorFormat(ILogContext lg, string msg, params object[] args)
		{
		}

		public void ErrorFormat(string msg, object[] args, ILogContext lg = null)
		{
		}

		public void Info(object msg, Exception ex = null, ILogContext lg = null)
		{
		}

		public void InfoFormat(string msg, params object[] args)
		{
		}

		public void InfoFormat(ILogContext lg, string msg, params object[] args)
		{
		}

		public void InfoFormat(string msg, object[] args, ILogContext lg = null)
		{
		}

		public void Warn(object msg, Exception ex = null, ILogContext lg = null)
		{
		}

		public void WarnFormat(string msg, params object[] args)
		{
		}

		public void WarnFormat(ILogContext lg, string msg, params object[] args)
		{
		}

		public void WarnFormat(string msg, object[] args, ILogContext lg = null)
		{
		}

		/// <summary>
		/// From here on the bodies are written on one line; behaviour is the same as above.
		/// </summary>
		public void Critical(object msg, Exception ex = null, ILogContext lg = null) { }

		public void CriticalFormat(string msg, params object[] args) { }

		public void CriticalFormat(ILogContext lg, string msg, params object[] args) { }

		public void CriticalFormat(string msg, object[] args, ILogContext lg = null) { }

		public void Trace(object msg, Exception ex = null, ILogContext lg = null) { }

		public void TraceFormat(string msg, params object[] args) { }

		public void TraceFormat(ILogContext lg, string msg, params object[] args) { }

		public void TraceFormat(string msg, object[] args, ILogContext lg = null) { }

		/// <summary>
		/// Nothing to release; Dispose exists only because ILogger declares it.
		/// </summary>
		public void Dispose()
		{
		}
	}
}
