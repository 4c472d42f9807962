using PriviNia.Core.ConfigModels.DataDirect;
using PriviNia.Core.ConfigModels.Synchronizer;

namespace PriviNia.Core.SqlGenerator
{
    /// <summary>
    /// The idea is to encapsulate or consolidate the multiple parameters or configuration pieces passed to the SqlGenerator constructor
    /// into a single instance containing all that it needs to produce its SQL instead of trying to keep track of all the constructor arguments. 
    /// 
    /// Consolidating the numerous different things being passed and configured for the SqlGenerator constructors could
    /// help to consolidate my ISqlGenerator implementations and keep track of all of the options being passed in at the time of construction.
    /// </summary>
    public interface ISqlGeneratorExecutionContext
	{
		/// <summary>
		/// Gets ServiceId.
		/// </summary>
		int ServiceId { get; }

		/// <summary>
		/// Gets OrganizationId.
		/// </summary>
		int OrganizationId { get; }

		/// <summary>
		/// Sync options for the SQL being generated.
		/// </summary>
		SyncOptions SyncOptions { get; }
	}
}
