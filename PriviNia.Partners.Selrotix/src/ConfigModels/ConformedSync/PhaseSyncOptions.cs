using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using System.Linq;

namespace PriviNia.Partners.Selrotix.ConfigModels.ConformedSync
{
    /// <summary>
    /// Controls whether trailing dashes and spaces are stripped from phase numbers before they are
    /// synced to Conformed.
    /// </summary>
    public class PhaseSyncOptions : SyncOptions
    {
        /// <summary>
        /// true = leave leading and trailing spaces/dashes, only trim the values
        /// false = remove trailing spaces/dashes
        /// </summary>
        /// <example>
        /// "1 -  - " would become "1 -  - " if true or 
        /// "1" if false
        /// </example>
        [Description("Selecting this will sync the original phase value to conformed with no TRAILING dashes or TRAILING spaces removed from the value." +
            "For example: When selected a phase value may be '1 -  - ' or '12 - 3 -' however left unselected the same phase values would be cleaned to '1'" +
            " and '12 - 3'")]
        public bool UseOriginalPhaseNumber { get; set; }
    }
}
