using System;
using System.ComponentModel.DataAnnotations.Schema;
using PriviNia.Partners.Selrotix.Models.RecordBases;

namespace PriviNia.Partners.Selrotix.Models
{
    /// <summary>
    /// One direct deposit distribution of a payroll employee from bPRDD. The property names are
    /// the bPRDD columns, except BankAccount (BankAcct) and Company (PRCo).
    /// </summary>
    public class PrEmployeeDirectDeposit : ViewpointBaseWithCompany
    {
        public int Employee { get; set; }
        public int Seq { get; set; }
        public string RoutingId { get; set; }
        public string BankAccount { get; set; }
        /// <summary>
        /// C (checking) or S (savings).
        /// </summary>
        public string Type { get; set; }
        /// <summary>
        /// A (active), I (inactive) or S (suspended).
        /// </summary>
        public string Status { get; set; }
        public string Frequency { get; set; }
        /// <summary>
        /// A (amount) or P (percent).
        /// </summary>
        public string Method { get; set; }
        public decimal? Pct { get; set; }
        public decimal? Amount { get; set; }

        [ViewpointWeakForeignEntity(typeof(PrEmployee))]
        [NotMapped]
        public int? PrEmployeeKeyId { get; set; }
        [ForeignKey(nameof(PrEmployeeSdbId))]
        public virtual PrEmployee PrEmployee { get; set; }
        public int? PrEmployeeSdbId { get; set; }

        /// <summary>
        /// Selects the distributions with their employee's KeyID; includeWhereClause limits them to
        /// the @companies payroll companies.
        /// </summary>
        public static string QueryString(bool includeWhereClause)
        {
            var queryString = @"SELECT dd.PRCo [Company],
dd.Employee [Employee],
dd.Seq [Seq],
dd.RoutingId [RoutingId],
dd.BankAcct [BankAccount],
dd.Type [Type],
dd.Status [Status],
dd.Frequency [Frequency],
dd.Method [Method],
dd.Pct [Pct],
dd.Amount [Amount],
dd.KeyID [KeyId],
e.KeyID [PrEmployeeKeyId]
FROM dbo.bPRDD dd WITH (NOLOCK)
INNER JOIN dbo.bPREH e WITH (NOLOCK) ON e.PRCo = dd.PRCo AND e.Employee = dd.Employee";

            if (includeWhereClause)
                queryString += "\r\nWHERE dd.PRCo IN @companies";

            return queryString;
        }
    }
}
