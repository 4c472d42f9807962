using System;
using GnetLogger;
using PriviNia.Core.UniApiModels.SyncStatus;
using PriviNia.Partners.Sage100Contractor.Models;
using PriviNia.Processors.Repositories;

namespace PriviNia.Partners.Sage100Contractor.Repositories
{
  /// <summary>
  /// Repository for bulk get/pull/sync payroll from Sage100 server
  /// </summary>
  public class Sage100DailyPayrollRepository : ObjectRepositoryBase<DailyPayroll>
  {
    public Sage100DailyPayrollRepository(ILogger logger, Sage100ContractorContext context, int organizationId)
      : base(logger, context, Sage100Repository.OrganizationContext(organizationId), null)
    {
    }

    /// <summary>
    /// Derives sync status from Id and SdbError: a non-blank Id means Synced whatever SdbError
    /// holds; a blank Id with blank SdbError means Pending; otherwise Failed carrying
    /// SdbError.
    /// </summary>
    public UniversalSyncInfo GetSyncInfo(DailyPayroll payroll)
    {
      var syncInfo = new UniversalSyncInfo
      {
        CreatedDateUtc = payroll.CreatedUtc,
        LastModifiedDateUtc = payroll.ModifiedUtc
      };

      // If the ID field has a value, it has been uploaded and synced
      if (!String.IsNullOrWhiteSpace(payroll.Id)) // Sucessfully Synced
      {
        syncInfo.SyncStatus = UniversalSyncStatus.Synced;
        return syncInfo;
      }
            
      // If the ID field does not have a value and the SdbError does not have a value, we should sync it
      if (String.IsNullOrWhiteSpace(payroll.Id) && String.IsNullOrWhiteSpace(payroll.SdbError)) // Pending Sync
      {
        syncInfo.SyncStatus = UniversalSyncStatus.Pending;
        return syncInfo;
      }

      // If we got here, the ID is empty and the SdbError has a value, so we should flag this as a problem at the source
      syncInfo.SyncStatus = UniversalSyncStatus.Failed;

      // The error will tell why the sync failed and let your staff know if they can retry or what to do to resolve the problem
      syncInfo.ErrorMessage = payroll.SdbError;
      return syncInfo;
    }
  }
}
