using ChangeAndDeletionTooling;

namespace PriviNia.Core.SystemInterface
{
	public interface IDataObjectChangeDetectorProvider
	{
		/// <summary>
		/// Supplies an IObjectChangeDetector used for ChangeAndDeletionTooling to provide
		/// information about what changed or what was deleted for each record type.
		/// 
		/// Some servers that we communicate with have a high risk of losing track of
		/// its own records causing us to have to treat each of its records as if it was
		/// changed. The idea is to reduce this risk with IObjectChangeDetector implementations
		/// by providing a completey alternate method of identifying who did what or
		/// who thought what, thus getting us back to a level playing field for comparing
		/// records changed or deleted.
		/// </summary>
		/// <returns></returns>
		IObjectChangeDetector ProvideChangeDetector(string dataObjectPath);
	}
}
