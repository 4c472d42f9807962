using System;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Partners.SeltaZa.ConfigModels;

namespace PriviNia.Partners.SeltaZa.SqlGenerators.Service
{
    internal static class ExpressionHelper
    {
        /// <summary>
        /// Reads a boolean setting through the accessor given; a setting whose options are missing
        /// along the way reads as false.
        /// </summary>
        public static bool GetBooleanValueFromConfigField(Func<bool> configField)
        {
            try
            {
                return configField();
            }
            catch (NullReferenceException)
            {
                return false;
            }
        }

        /// <summary>
        /// The SeltaZa view of a sync's options: records that a sync writes to the service database
        /// are queued for download to Spectrum when the sync is turned on.
        /// </summary>
        public static JobCostOptions SeltaZaSyncOptions(this SyncOptions options)
        {
            return new JobCostOptions { Download = options.Sync };
        }
    }
}
