/*
 * Runs a delegate on a connection and then disposes that connection, whether the delegate returns
 * or throws, so the connection can't be reused afterwards.
 */
using System;
using System.Data;

namespace PriviNia.Partners.Selrotix.Extensions
{
	public static class DbConnectionExtensions
	{
		public static T QueryThenClose<T>(this IDbConnection conn, Func<IDbConnection,T> toExecute)
		{
			using (conn)
			{
				return toExecute(conn);
			}
		}
		public static void ExecuteThenClose(this IDbConnection conn, Action<IDbConnection> toExecute)
		{
			using (conn)
			{
				toExecute(conn);
			}
		}
	}
}
