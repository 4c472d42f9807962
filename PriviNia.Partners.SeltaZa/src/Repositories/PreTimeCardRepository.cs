/*
 * Repository for PreTimeCard records. It passes its logger, database context and organization
 * context to ObjectRepositoryBase and configures the record processor with the AlwaysInsert update
 * strategy.
 */
using PriviNia.Core;
using PriviNia.Core.ConfigModels;
using PriviNia.Core.RecordProcessor;
using PriviNia.Partners.SeltaZa.Models;
using PriviNia.Processors.Repositories;
using GnetLogger;

namespace PriviNia.Partners.SeltaZa.Repositories
{
    public class PreTimeCardRepository : ObjectRepositoryBase<PreTimeCard>
    {
        public PreTimeCardRepository(ILogger logger, PelrodorSdbContext context, IOrganizationContext organizationContext)
            : base(logger, context, organizationContext, new RecordProcessorConfig { UpdateStrategy = RecordProcessorUpdateStrategy.AlwaysInsert })
        {
            
        }
    }
}
