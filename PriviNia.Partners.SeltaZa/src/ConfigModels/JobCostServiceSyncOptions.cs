/*
 * Adds default GL debit and credit accounts to the common sync options; the service sync config
 * reuses it for revenue transactions as well.
 */
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace PriviNia.Partners.SeltaZa.ConfigModels
{
    public class JobCostServiceSyncOptions : SyncOptions
    {
        [Title("Default GL Debit Account")]
        public string GlDebitAccount { get; set; }
        [Title("Default GL Credit Account")]
        public string GlCreditAccount { get; set; }

    }
}
