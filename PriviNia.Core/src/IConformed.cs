namespace PriviNia.Core
{
	/// <summary>
	/// Forces Conformed database objects to have an ID column.
	/// </summary>
	public interface IConformed
	{
		/// <summary>
		/// Every conformed entity exposes an integer key.
		/// </summary>
		int Id { get; }
	}
}
