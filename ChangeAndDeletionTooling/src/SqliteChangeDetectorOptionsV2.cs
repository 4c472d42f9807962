/*
 * Holds the same four settings as SqliteChangeDetectorOptions and validates them the same way,
 * except that the hash resolver returns a string instead of an int.
 */
using System;

namespace ChangeAndDeletionTooling
{
	public class SqliteChangeDetectorOptionsV2
	{
		/// <summary>
		/// The file path and type name must not be null or whitespace, and both resolver functions
		/// must be non-null; otherwise the constructor throws.
		/// </summary>
		public SqliteChangeDetectorOptionsV2(string databaseFilePath, string typeName, Func<object, string> hashResolver, Func<object, string> uniqueValueResolver)
		{
			if (string.IsNullOrWhiteSpace(databaseFilePath))
			{
				throw new ArgumentException("Value cannot be null or whitespace.", nameof(databaseFilePath));
			}
			if (string.IsNullOrWhiteSpace(typeName))
			{
				throw new ArgumentException("Value cannot be null or whitespace.", nameof(typeName));
			}

			DatabaseFilePath = databaseFilePath;
			TypeName = typeName;
			HashResolver = hashResolver ?? throw new ArgumentNullException(nameof(hashResolver));
			UniqueValueResolver = uniqueValueResolver ?? throw new ArgumentNullException(nameof(uniqueValueResolver));
		}

		public string DatabaseFilePath { get; }
		public string TypeName { get; }
		public Func<object, string> HashResolver { get; }
		public Func<object, string> UniqueValueResolver { get; }
	}
}
