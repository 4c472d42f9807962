namespace PriviNia.Core
{
	/// <summary>
	/// Shared string constants. Each Cosmos entry's value equals its own member name, while the
	/// first entry maps to a different name.
	/// </summary>
	public static class Constants
	{
		public const string VelrilinDbConnectionString = "ConformedDatabase";

		public const string CosmosDbEndpoint = "CosmosDbEndpoint";

		public const string CosmosDbAuthKey = "CosmosDbAuthKey";

		public const string CosmosDbDatabaseId = "CosmosDbDatabaseId";

		public const string CosmosDbCollectionId = "CosmosDbCollectionId";
	}
}
