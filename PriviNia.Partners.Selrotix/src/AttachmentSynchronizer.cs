/*
 * Adds PDF attachments to recent invoice records in the service database when configured script
 * predicates match. RunAsync checks the config, splits the attachment configs into AP and AR sets,
 * loads invoices of this organization created inside the look-back window, and hands each set to
 * ProcessInvoices with a shared AccountDbContext. For every invoice that has no attachments yet,
 * ProcessInvoices runs each config's predicate against an AttachmentSyncGlobals, fetches a report
 * through the API communicator when the predicate is true, and saves it as an attachment. A
 * failure on one config is logged, and the loop moves on to the next config.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using PriviNia.Core;
using PriviNia.Core.ApiClient;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.Extensions;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.ServiceDatabase;
using PriviNia.Partners.Selrotix.ConfigModels;
using PriviNia.Partners.Selrotix.Models;
using PriviNia.Partners.Selrotix.Models.RecordBases;

namespace PriviNia.Partners.Selrotix
{
	[ServiceRunner("Selrotix Attachment Synchronizer", typeof(AttachmentSynchronizerConfig))]
	public class AttachmentSynchronizer : ServiceRunner<AttachmentSynchronizerConfig>
	{
		public IPriviNiaApiCommunicator ApiCommunicator { get; }

		[ImportingConstructor]
		public AttachmentSynchronizer([Import("apiCommunicator")] IPriviNiaApiCommunicator apiCommunicator,  [Import("serviceConfiguration")]ServiceConfigurationBase serviceConfiguration,  [Import("jobId")]Guid jobId)
			: base(serviceConfiguration, jobId)
		{
			ApiCommunicator = apiCommunicator;
		}

		public override async Task RunAsync()
		{
			// This context loads the invoice lists and is also passed into ProcessInvoices, where
			// the object provider uses it to match records.
			var conformed = new AccountDbContext();

			// Only proceed if DaysToProcessInvoices > 0
			if (Config.DaysToProcessInvoices <= 0)
				return;

			// Only proceed if the attachment configuration objects are valid
			if (Config.AttachmentConfigs == null || !Config.AttachmentConfigs.Any())
				return;

			var sdbObjectProvider = new SystemKeyServiceDatabaseObjectProvider();

			// Configs with a blank Predicate are dropped here, so a config only takes part if it
			// has a script to evaluate.
			var arInvoiceConfigs = Config.AttachmentConfigs.Where(c =>
				c.TargetAttachmentType == AttachmentType.ArInvoice && !string.IsNullOrWhiteSpace(c.Predicate)).ToArray();
			var apInvoiceConfigs = Config.AttachmentConfigs.Where(c =>
				c.TargetAttachmentType == AttachmentType.ApInvoice && !string.IsNullOrWhiteSpace(c.Predicate)).ToArray();
			// If DaysToProcessInvoices is 7, the cutoff is midnight seven days before today, and
			// only invoices with CreatedUtc after that moment are loaded.
			var dayToCheck = DateTime.Today.AddDays(-Config.DaysToProcessInvoices);

			// AP invoices are processed before AR invoices, and a type with no configs is not
			// queried at all.
			if (apInvoiceConfigs.Any())
			{
				var apInvoices = await conformed.ApInvoice
					.Where(i => i.CreatedUtc > dayToCheck && i.Organization_Id == OrganizationId).ToListAsync();

				await ProcessInvoices<ApInvoice, ApInvoiceVp>(apInvoices, sdbObjectProvider, conformed,
					apInvoiceConfigs);
			}

			if (arInvoiceConfigs.Any())
			{
				var arInvoices = await conformed.ArInvoice
					.Where(i => i.CreatedUtc > dayToCheck && i.Organization_Id == OrganizationId).ToListAsync();

				await ProcessInvoices<ArInvoice, ArInvoiceVp>(arInvoices, sdbObjectProvider, conformed, arInvoiceConfigs);
			}
		}

		private async Task ProcessInvoices<TConformed, TSdb>(List<TConformed> apInvoices,
			IServiceDatabaseObjectProvider sdbObjectProvider, AccountDbContext conformed,
			AttachmentSynchronizerConfigInfo[] apInvoiceConfigs)
			where TConformed : ConformedBase
			where TSdb : ViewpointInvoice
		{
			// A new service database context is created per call, and its changes are saved per
			// attachment.
			var sdb = new ViewpointContext();

			foreach (var invoice in apInvoices)
			{
				var sdbObject = sdbObjectProvider.FindServiceDatabaseObject<TSdb>(invoice, conformed, sdb);

				// No need to add an attachment if it already exists
				if (!sdbObject.Attachments.Any())
				{
					// The attachment check above runs once before this loop, so several configs
					// whose predicates pass can each add an attachment to the same invoice.
					foreach (var config in apInvoiceConfigs)
					{
						try
						{
							// The predicate script sees the conformed invoice and its service
							// database record through this object.
							var globalVars = new AttachmentSyncGlobals<TConformed, TSdb>(invoice, sdbObject);

							if (await EvaluateScriptAsync<bool>(config.Predicate, globalVars))
							{
								var pdfContent = ApiCommunicator.GetReportInvoice(invoice.Id, config.ReportPath,
									config.TargetAttachmentType.ToString());

								// Each attachment gets a new GUID file name, so repeated runs
								// never reuse a name.
								var newAttachment = new Models.Attachment
								{
									File = pdfContent,
									FileName = Guid.NewGuid() + ".pdf",
									TargetPath = config.TargetFileDirectory,
									Description = config.Description
								};

								sdbObject.Attachments.Add(newAttachment);
								try
								{
									await sdb.SaveChangesAsync();
								}
								catch
								{
									// Detaching and removing the failed attachment keeps a later
									// SaveChangesAsync on this shared context from trying to save
									// it again. The exception is then rethrown to the outer catch.
									sdb.Entry(newAttachment).State = EntityState.Detached;
									sdbObject.Attachments.Remove(newAttachment);
									throw;
								}
							}
						}
						catch (Exception ex)
						{
							// The error is logged and not rethrown, so the remaining configs and
							// invoices are still processed.
							Log.Error("An error occurred when trying to add an attachment to a report.", ex);
						}
					}
				}
			}
		}

		/// <summary>
		/// Globals object for the attachment predicate scripts. It pairs one conformed invoice with
		/// its service database record.
		/// </summary>
		public class AttachmentSyncGlobals<TConformed, TSdb>
		{
			public TConformed ConformedRecord { get; }
			public TSdb SdbRecord { get; }

			public AttachmentSyncGlobals(TConformed conformedRecord, TSdb sdbRecord)
			{
				ConformedRecord = conformedRecord;
				SdbRecord = sdbRecord;
			}
		}
	}
}
