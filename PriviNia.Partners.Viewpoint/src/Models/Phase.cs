/*
 * Maps a row of the JCPM phase master query into a Phase record, with QueryString and the DataRow
 * constructor sharing column names.
 */
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.ComponentModel.DataAnnotations.Schema;
using SqlHelper;
using SqlGenerator;

namespace PriviNia.Partners.Viewpoint.Models
{
    // Inside the namespace, so that Core names these Vista tables rather than PriviNia.Core.
    using Core = SqlGenerator.Core;

    public class Phase : ViewpointRecordBase
    {
        #region public properties
        public string PhaseCode { get; set; }
        public string Description { get; set; }
        public decimal ProjectedMinimumPercentage { get; set; }
        public string PhaseCodeNotes { get; set; }
        #endregion

        #region constructors
        public Phase() : base()
        {
        }

        /// <summary>
        /// Column names come from nameof on SqlGenerator.Core.Phase members through the alias, so
        /// each evaluates to the member name, such as "PhaseGroup", and must match the SELECT list.
        /// </summary>
        public Phase(DataRow dr, int organizationId) : this()
        {
            OrganizationId = organizationId;
            // Company holds the phase group, which is the same column the optional WHERE filters
            // on.
            Company = DBConv.FromDBTinyInt(dr[nameof(Core.Phase.PhaseGroup)]);
            PhaseCode = DBConv.FromDBString(dr["Phase"]);
            Description = DBConv.FromDBString(dr[nameof(Core.Phase.Description)]) ?? "";
            ProjectedMinimumPercentage = DBConv.FromDBNumeric(dr[nameof(Core.Phase.ProjMinPct)]);
            PhaseCodeNotes = DBConv.FromDBString(dr[nameof(Core.Phase.Notes)]);
            KeyId =  DBConv.FromDBBigInt(dr[nameof(Core.Phase.KeyID)]);
        }
        #endregion

        #region Queries
        public static string QueryString(bool includeWhereClause = true)
        {
            var query = $@"SELECT PhaseGroup, Phase, Description, ProjMinPct, Notes, KeyID FROM JCPM ";
            // The doubled braces leave a literal {0} after PhaseGroup, to be replaced with both
            // the operator and the value.
            if (includeWhereClause) return $@"{query} WHERE PhaseGroup {{0}}";
            return query;
        }
        #endregion
    }
}
