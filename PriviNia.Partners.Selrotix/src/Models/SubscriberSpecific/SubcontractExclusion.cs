/*
 * Maps rows of budContExcl, the subcontract exclusion lines for a company, onto a company-scoped
 * record; QueryString supplies the SQL that loads them.
 */
using PriviNia.Partners.Selrotix.Models.RecordBases;

namespace PriviNia.Partners.Selrotix.Models.SubscriberSpecific
{
    /// <summary>
    ///     budContExcl
    /// </summary>
    public class SubcontractExclusion : ViewpointBaseWithCompany
    {
        /// <summary>
        ///     budContExcl.Project
        /// </summary>
        public string ProjectCode { get; set; }

        /// <summary>
        ///     budContExcl.Sequence
        /// </summary>
        public int Sequence { get; set; }

        /// <summary>
        ///     budContExcl.Subcontract
        /// </summary>
        public string SubcontractCode { get; set; }

        /// <summary>
        ///     budContExcl.Exclusion
        /// </summary>
        public string Exclusion { get; set; }

        public static string QueryString() => "SELECT " +
                                              "Company, " +
                                              "Project ProjectCode, " +
                                              "Sequence, " +
                                              "Subcontract SubcontractCode, " +
                                              "KeyID, " +
                                              "Exclusion " +
                                              "FROM budContExcl " +
                                              "WHERE Company = @CompanyId";
    }
}
