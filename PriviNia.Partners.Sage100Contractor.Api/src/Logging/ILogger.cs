/*
 * Defines leveled logging over six levels, Debug, Error, Info, Warn, Critical and Trace, each with
 * four methods: a plain message with an optional exception and context, and three format overloads
 * that take the context first, last or not at all.
 */
using System;

namespace PriviNia.Partners.Sage100Contractor.Api.Logging
{
	public interface ILogger
	{
		void Debug(object msg, Exception ex = null, ILogContext lg = null);
		void DebugFormat(string msg, params object[] args);
		void DebugFormat(ILogContext lg, string msg, params object[] args);
		/// <summary>
		/// Takes args as a plain array so the optional context can come last, which a params array
		/// would not allow.
		/// </summary>
		void DebugFormat(string msg, object[] args, ILogContext lg = null);
		void Error(object msg, Exception ex = null, ILogContext lg = null);
		void ErrorFormat(string msg, params object[] args);
		void ErrorFormat(ILogContext lg, string msg, params object[] args);
		void ErrorFormat(string msg, object[] args, ILogContext lg = null);
		void Info(object msg, Exception ex = null, ILogContext lg = null);
		void InfoFormat(string msg, params object[] args);
		void InfoFormat(ILogContext lg, string msg, params object[] args);
		void InfoFormat(string msg, object[] args, ILogContext lg = null);
		void Warn(object msg, Exception ex = null, ILogContext lg = null);
		void WarnFormat(string msg, params object[] args);
		void WarnFormat(ILogContext lg, string msg, params object[] args);
		void WarnFormat(string msg, object[] args, ILogContext lg = null);
		void Critical(object msg, Exception ex = null, ILogContext lg = null);
		void CriticalFormat(string msg, params object[] args);
		void CriticalFormat(ILogContext lg, string msg, params object[] args);
		void CriticalFormat(string msg, object[] args, ILogContext lg = null);
		void Trace(object msg, Exception ex = null, ILogContext lg = null);
		void TraceFormat(string msg, params object[] args);
		void TraceFormat(ILogContext lg, string msg, params object[] args);
		void TraceFormat(string msg, object[] args, ILogContext lg = null);
		/// <summary>
		/// Declared directly instead of by inheriting IDisposable, so an ILogger reference alone
		/// cannot go in a using statement.
		/// </summary>
		void Dispose();
	}
}
