/*
 * Names the four provider kinds a remote database query can connect through. They are numbered
 * from 1, so a default zero value matches no member.
 */
namespace PriviNia.Core.ApiSystemModels
{
	public enum RemoteDatabaseQueryConnection
	{
		Sql = 1,
		Odbc = 2,
		OleDb = 3,
		SQLite = 4
	}
}
