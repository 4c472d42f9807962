/*
 * Filters a batch of JSON tokens down to those that are new or changed since the last run, keeping
 * one hash per type name and object identifier in a SQLite table named UploadHashs. The
 * constructor resolves the database location, creates the file, table and index if they are
 * missing, and fixes the type name and the JSON paths that make up each identifier.
 * FilterOutUnchanged records new and changed hashes and yields them as upsert entries. DeleteHash
 * removes stored rows so that those tokens count as new next time.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using Dapper;
using Newtonsoft.Json.Linq;

namespace ChangeAndDeletionTooling
{
	/// <summary>
	/// Use SqliteChangeDetector instead
	/// </summary>
	[Obsolete("Use SqliteChangeDetector instead")]
	public class CacheFilter
	{
		private string DirectoryName { get; }
		private string DatabaseName { get; }
		private string DatabaseFileName => Path.Combine(DirectoryName, DatabaseName);
		private string HashTableName { get; }

		private IEnumerable<string> UniqueProperties { get; }
		private string TypeName { get; }
		private JTokenEqualityComparer JsonTokenComparer { get; }
		private string SqlSelect => $"SELECT * FROM {HashTableName} WHERE TypeName = @TypeName AND ObjectIdentifier = @ObjectIdentifier";
		private string SqlInsert => $"INSERT INTO {HashTableName} (TypeName, ObjectIdentifier, Hash, Deleted) VALUES (@TypeName, @ObjectIdentifier, @Hash, @Deleted)";
		private string SqlUpdate => $"UPDATE {HashTableName} SET Hash = @Hash, Deleted = @Deleted WHERE TypeName = @TypeName and ObjectIdentifier = @ObjectIdentifier";
		private string SqlDelete => $"DELETE FROM {HashTableName} WHERE TypeName = @TypeName and ObjectIdentifier = @ObjectIdentifier";

		public CacheFilter(string relativeStoragePath, string databaseName, IEnumerable<string> uniqueProperties, string typeName)
		{
			if (string.IsNullOrWhiteSpace(relativeStoragePath))
			{
				throw new ArgumentException("Value cannot be null or whitespace. Must provide relativeStoragePath for eg. foldername1\\foldername2", nameof(relativeStoragePath));
			}

			if (string.IsNullOrWhiteSpace(databaseName))
			{
				throw new ArgumentException("Value cannot be null or whitespace. Must provide databaseName for eg. testDb", nameof(databaseName));
			}

			// The SqliteDbLocation environment variable, when set and not blank, overrides the
			// common application data folder as the base directory.
			var baseDirectory = string.IsNullOrWhiteSpace(Environment.GetEnvironmentVariable("SqliteDbLocation"))
				? Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)
				: Environment.GetEnvironmentVariable("SqliteDbLocation");

			DirectoryName = Path.Combine(baseDirectory, relativeStoragePath);
			// The database name is given without an extension, and ".sqlite" is appended here.
			DatabaseName = databaseName + ".sqlite";
			HashTableName = "UploadHashs";
			TypeName = typeName;
			UniqueProperties = uniqueProperties;

			// The database file, table and index must exist before any query runs, so setup
			// happens in the constructor.
			var constructor = new SqlLiteDatabaseConstructor(DirectoryName, DatabaseFileName);
			constructor.RunSetupScripts();

			JsonTokenComparer = new JTokenEqualityComparer();
		}

		/// <summary>
		/// The method is lazy: nothing is read or written until the result is enumerated. The
		/// transaction is committed only when enumeration runs to the end, so stopping early
		/// disposes it uncommitted and none of the batch's hash writes are kept.
		/// </summary>
		public IEnumerable<object> FilterOutUnchanged(IEnumerable<JToken> objs)
		{
			using (var conn = GetOpenConnection())
			using (var trans = conn.BeginTransaction())
			{
				foreach (var obj in objs)
				{
					var uniquePropertyValue = GetUniquePropertyValue(obj);
					var hashCode = GetHashCode(obj);
					var item =
						conn.QuerySingleOrDefault<UploadHash>(
							SqlSelect,
							new { TypeName = TypeName, ObjectIdentifier = uniquePropertyValue }, trans);
					if (item == null)
					{
						conn.Execute(SqlInsert, new { TypeName = TypeName, ObjectIdentifier = uniquePropertyValue, Hash = hashCode, Deleted = false }, trans);
						yield return new { action = "upsert", obj };
					}
					else
					{

						// An unchanged hash yields nothing. A changed one keeps the stored Deleted
						// flag and only replaces the hash.
						if (item.Hash == hashCode)
						{
							continue;
						}

						item.Hash = hashCode;
						conn.Execute(SqlUpdate, new { item.TypeName, item.ObjectIdentifier, item.Hash, item.Deleted }, trans);
						yield return new { action = "upsert", obj };
					}
				}

				trans.Commit();
			}
		}

		/// <summary>
		/// Each token gets its own transaction, and the row is deleted only if a lookup by type
		/// name and identifier finds it.
		/// </summary>
		public void DeleteHash(IEnumerable<JToken> objs)
		{
			using (var conn = GetOpenConnection())
			{
				foreach (var obj in objs)
				{
					var uniquePropertyValue = GetUniquePropertyValue(obj);
					using (var trans = conn.BeginTransaction())
					{
						var item = conn.QuerySingleOrDefault<UploadHash>(SqlSelect, new { TypeName = TypeName, ObjectIdentifier = uniquePropertyValue }, trans);
						if (item != null)
						{
							conn.Execute(SqlDelete, new { TypeName = TypeName, ObjectIdentifier = uniquePropertyValue });
						}

						trans.Commit();
					}
				}
			}
		}

		/// <summary>
		/// The comparer's int hash of the whole token is widened to long to match the Hash column.
		/// </summary>
		private long GetHashCode(JToken jToken)
		{
			return JsonTokenComparer.GetHashCode(jToken);
		}

		public SQLiteConnection GetOpenConnection()
		{
			// The second constructor argument is true only for paths starting with two
			// backslashes, that is, network share paths.
			var connection = new SQLiteConnection($"Data Source={DatabaseFileName};Version=3;", DatabaseFileName.StartsWith(@"\\"));
			connection.Open();
			return connection;
		}

		private string GetUniquePropertyValue(JToken jToken)
		{
			// Each configured JSON path is selected from the token and the results are joined with
			// "/", so paths ["id","region"] on {"id":5,"region":"eu"} give "5/eu"; a missing path
			// gives an empty segment.
			return string.Join("/", UniqueProperties.Select(s => jToken.SelectToken(s)));
		}

		internal class SqlLiteDatabaseConstructor
		{
			private string DirectoryName { get; }
			private string DatabaseFileName { get; }
			private string HashTableName { get; }

			internal SqlLiteDatabaseConstructor(string directoryName, string databaseFileName)
			{
				if (string.IsNullOrWhiteSpace(directoryName))
				{
					throw new ArgumentException("Value cannot be null or whitespace. Must provide directoryName", nameof(directoryName));
				}

				if (string.IsNullOrWhiteSpace(databaseFileName))
				{
					throw new ArgumentException("Value cannot be null or whitespace. Must provide databaseName for eg. testDb", nameof(databaseFileName));
				}

				DirectoryName = directoryName;
				DatabaseFileName = databaseFileName;
				HashTableName = "UploadHashs";
			}

			public void RunSetupScripts()
			{
				CreateSqliteDatabaseIfNotExists();

				var conn = new SQLiteConnection($"Data Source={DatabaseFileName};Version=3;", DatabaseFileName.StartsWith(@"\\"));
				conn.Open();

				// The index on type name and identifier is not unique, so this table does not stop
				// duplicate rows.
				var tableCreationSql = $@"CREATE TABLE IF NOT EXISTS {HashTableName} (Id INTEGER PRIMARY KEY AUTOINCREMENT, TypeName varchar(100), ObjectIdentifier varchar(500), Hash bigint, Deleted int)";
				conn.Execute(tableCreationSql);

				var indexCreationSql = $@"CREATE INDEX IF NOT EXISTS TypeNameKeyIndex ON {HashTableName}(TypeName,ObjectIdentifier)";
				conn.Execute(indexCreationSql);
			}

			/// <summary>
			/// The directory is created only when the database file is missing, just before SQLite
			/// creates the empty file.
			/// </summary>
			private void CreateSqliteDatabaseIfNotExists()
			{
				if (File.Exists(DatabaseFileName))
				{
					return;
				}

				Directory.CreateDirectory(DirectoryName);
				SQLiteConnection.CreateFile(DatabaseFileName);
			}

		}


		public class UploadHash
		{
			public int Id { get; set; }
			public string TypeName { get; set; }
			public string ObjectIdentifier { get; set; }
			public long Hash { get; set; }
			public bool Deleted { get; set; }
			public DateTime LastDiffCheckUtc { get; set; }
		}
	}
}
