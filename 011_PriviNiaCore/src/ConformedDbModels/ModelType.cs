namespace PriviNia.Core.ConformedDbModels
{
	/// <summary>
	/// Values are 10 and 15, not consecutive, so never derive them from ordinal position.
	/// </summary>
	public enum ModelType
	{
		Tool = 10,
		Material = 15
	}
}
