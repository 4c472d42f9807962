/*
 * Maps a row of the EMCM category query into an EquipmentCategory. QueryString and the DataRow
 * constructor share the same column names, and the query can be filtered by EMCo through a {0}
 * placeholder.
 */
using System.Data;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using SqlHelper;
using SqlGenerator;

namespace PriviNia.Partners.Viewpoint.Models
{
    public class EquipmentCategory : ViewpointRecordBase
    {
        #region public properties
        public string EquipCatCode { get; set; }
        public string Description { get; set; }
        public string PRClass { get; set; }
        public bool RestrictUsageToCurrentJob { get; set; }
        public string EquipCatNotes { get; set; }
        #endregion

        #region constructors
        public EquipmentCategory() : base()
        {
        }

        /// <summary>
        /// Company comes from EMCo and the category code from the Category column; the caller
        /// supplies organizationId.
        /// </summary>
        public EquipmentCategory(DataRow dr, int organizationId) : this()
        {
            OrganizationId = organizationId;
            Company = DBConv.FromDBTinyInt(dr["EMCo"]);
            EquipCatCode = DBConv.FromDBString(dr["Category"]);
            // The fallback applies to the converter's result, so Description is "" rather than
            // null when the converter returns null.
            Description = DBConv.FromDBString(dr[nameof(Description)]) ?? "";
            PRClass = DBConv.FromDBString(dr[nameof(PRClass)]);
            EquipCatNotes = DBConv.FromDBString(dr["Notes"]);
            // JobFlag is a Y/N column, which FromDBYN turns into a bool.
            RestrictUsageToCurrentJob = DBConv.FromDBYN(dr["JobFlag"]);
            KeyId = DBConv.FromDBBigInt(dr["KeyID"]);
        }
        #endregion

        #region Queries
        public static string QueryString(bool includeWhereClause = true)
        {
            // The placeholder follows EMCo directly, so its replacement must include the operator,
            // as in "= 1".
            if (includeWhereClause) return @"SELECT EMCo, Category, Description, JobFlag, PRClass, Notes, KeyID FROM EMCM " +
                @" WHERE EMCo {0} ";
            return @"SELECT EMCo, Category, Description, JobFlag, PRClass, Notes, KeyID FROM EMCM ";
        }
        #endregion
    }
}
