/*
 * Maps rows of budSubContIncl, the subcontract inclusion lines for a company, onto a
 * company-scoped record; QueryString supplies the SQL that loads them.
 */
using PriviNia.Partners.Selrotix.Models.RecordBases;

namespace PriviNia.Partners.Selrotix.Models.SubscriberSpecific
{
    /// <summary>
    ///     budSubContIncl
    /// </summary>
    public class SubcontractInclusion : ViewpointBaseWithCompany
    {
        /// <summary>
        ///     budSubContIncl.Project
        /// </summary>
        public string ProjectCode { get; set; }

        /// <summary>
        ///     budSubContIncl.Sequence
        /// </summary>
        public int Sequence { get; set; }

        /// <summary>
        ///     budSubContIncl.Subcontract
        /// </summary>
        public string SubcontractCode { get; set; }

        /// <summary>
        ///     budSubContIncl.Inclusion
        /// </summary>
        public string Inclusion { get; set; }

        public static string QueryString() => "SELECT " +
                                              "Company, " +
                                              "Project ProjectCode, " +
                                              "Sequence, " +
                                              "Subcontract SubcontractCode, " +
                                              "KeyID, " +
                                              "Inclusion " +
                                              "FROM budSubContIncl " +
                                              "WHERE Company = @CompanyId";
    }
}
