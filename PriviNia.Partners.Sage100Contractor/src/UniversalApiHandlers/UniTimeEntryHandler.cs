/*
 * Serves universal-API time entries by converting them to and from Sage 100 Contractor daily
 * payroll records through the shared AutoMapper configuration. A GET loads one payroll record
 * through a repository scoped to the organization, maps it to a response and attaches its sync
 * information. A POST maps the incoming TimeEntry to a DailyPayroll and pushes it through the Sage
 * adapter, using the pay rate calculation set in the handler's configuration. Each call builds its
 * own Sage100ContractorContext.
 */
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.Plugins.UniversalRequestHandler;
using PriviNia.Core.UniApiModels;
using PriviNia.Core.UniApiModels.TimeTracking;
using PriviNia.Partners.Sage100Contractor.ConfigModels;
using PriviNia.Partners.Sage100Contractor.Models;
using PriviNia.Partners.Sage100Contractor.Repositories;
using System;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;

namespace PriviNia.Partners.Sage100Contractor.UniversalApiHandlers
{
    [UniversalRequestHandler(
        "Sage 100 TimeEntry",
        "Sage 100 Universal Service",
        typeof(Sage100UniversalApiConfig),
        typeof(TimeEntry))]
    public class UniTimeEntryHandler : UniversalPluginRequestHandler<Sage100UniversalApiConfig>
    {
        /// <summary>
        /// MEF builds this handler and supplies the export named "serviceConfiguration" as the
        /// constructor argument.
        /// </summary>
        [ImportingConstructor]
        public UniTimeEntryHandler([Import("serviceConfiguration")]ServiceConfigurationBase serviceConfiguration)
            : base(serviceConfiguration)
        { }

        public async override Task<dynamic> HandleGet(int id)
        {
            var mapper = Sage100ContractorMapper.GetMapper();
            var dailyPayrollRepo = new Sage100DailyPayrollRepository(Log, new Sage100ContractorContext(), OrganizationId);
            var sdbDailyPayroll = await dailyPayrollRepo.Select(id);
            var timeEntry = mapper.Map<TimeEntrySingleGetResponse>(sdbDailyPayroll);
            // Sync info is read from the same repository instance after mapping, because the
            // mapper fills only the payroll fields.
            timeEntry.SyncInfo = dailyPayrollRepo.GetSyncInfo(sdbDailyPayroll);
            return timeEntry;
        }

        public async override Task<int> HandlePost(dynamic obj)
        {
            var mapper = Sage100ContractorMapper.GetMapper();
            var adapter = new Sage100Adapter(OrganizationContext, new Sage100ContractorContext(), Log);
            // The dynamic argument is converted to TimeEntry at runtime, so a posted object of any
            // other type fails here, before anything is pushed.
            var dailyPayroll = mapper.Map<DailyPayroll>((TimeEntry)obj);
            // The handler returns whatever integer PushDailyPayroll produces.
            return await adapter.PushDailyPayroll(
                dailyPayroll,
                Config.DailyPayrollConfig.PayRateCalculation);
        }
    }
}
