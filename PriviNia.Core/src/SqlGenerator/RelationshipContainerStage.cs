namespace PriviNia.Core.SqlGenerator
{
	/// <summary>
	/// Insert is 0, so an unset stage reads as Insert.
	/// </summary>
	public enum RelationshipContainerStage
	{
		/// <summary>
		/// Child records are updated during the insert stage.
		/// </summary>
		Insert = 0,

		/// <summary>
		/// Child records are updated during the update stage.
		/// </summary>
		Update = 1,

		/// <summary>
		/// Child records are updated during both the insert and update stage.
		/// </summary>
		Both = 2
	}
}
