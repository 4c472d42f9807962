namespace PriviNia.Core.ConformedDbModels
{
	/// <summary>
	/// Values are 10, 15 and 20, not consecutive, so never derive them from ordinal position.
	/// </summary>
	public enum ModelType
	{
		Tool = 10,
		Material = 15,
		Equipment = 20
	}
}
