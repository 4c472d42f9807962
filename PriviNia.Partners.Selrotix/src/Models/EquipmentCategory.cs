using System.Linq;
using PriviNia.Partners.Selrotix.Models.RecordBases;

namespace PriviNia.Partners.Selrotix.Models
{
    /// <summary>This class provides methods and properties expected in all service related classes.</summary>
    public class EquipmentCategory : ViewpointBaseWithCompany
    {
        /// <summary>
        /// [Category from bEMCM] data will be loaded in this field.
        /// </summary>
        public string EquipCatCode { get; set; }
        /// <summary>
        /// [Description from bEMCM] data will be loaded in this field.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Indicates if the category should restrict usage to the current job here
        /// </summary>
        public bool RestrictUsageToCurrentJob { get; set; }

        /// <summary>
        /// [PRClassfrom bEMCM] data will be loaded in this field.
        /// </summary>
        public string PRClass { get; set; }
        /// <summary>
        /// [Notes] from bEMCM.
        /// </summary>
        public string EquipCatNotes { get; set; }

        public static string QueryString()
        {
            // JobFlag is mapped to RestrictUsageToCurrentJob: 'Y' gives 1, and any other value,
            // including null, gives 0.
            return @"SELECT 
EMCo [Company], 
Category [EquipCatCode], 
Description [Description], 
CASE WHEN JobFlag = 'Y' THEN 1 ELSE 0 END [RestrictUsageToCurrentJob], 
PRClass [PRClass], 
Notes [EquipCatNotes], 
KeyID [KeyId] 
FROM bEMCM 
 WHERE EMCo IN @Companies";
        }
    }
}
