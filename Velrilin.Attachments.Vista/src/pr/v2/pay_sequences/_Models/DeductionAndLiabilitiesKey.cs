/*
 * Identifies one deduction or liability line of a payroll pay sequence, either by surrogate KeyID
 * or by its natural key columns.
 */
using System;
using System.Collections.Generic;

namespace Velrilin.Attachments.Vista.pr.v2.pay_sequences._Models
{
    public class DeductionAndLiabilitiesKey
    {
        public int KeyID { get; set; }
        public int PRCo { get; set; }
        public int PRGroup { get; set; }
        public string PREndDate { get; set; }
        public int Employee { get; set; }
        public int PaySeq { get; set; }
        public string EDLType { get; set; }
        public string EDLCode { get; set; }

        public DeductionAndLiabilitiesKey() { }

        /// <summary>
        /// Sets only KeyID, leaving the natural key fields at their defaults.
        /// </summary>
        public DeductionAndLiabilitiesKey(int keyID)
        {
            KeyID = keyID;
        }

        /// <summary>
        /// Fills the natural key from a saved row and leaves KeyID at 0 for the caller to set. An
        /// absent column name makes the indexer throw.
        /// </summary>
        public DeductionAndLiabilitiesKey(IDictionary<string, object> data)
        {
            PRCo = Convert.ToInt32(data["PRCo"]);
            PRGroup = Convert.ToInt32(data["PRGroup"]);
            // The end date is kept as text, in whatever form Convert.ToString gives the stored
            // value.
            PREndDate = Convert.ToString(data["PREndDate"]);
            Employee = Convert.ToInt32(data["Employee"]);
            PaySeq = Convert.ToInt32(data["PaySeq"]);
            EDLType = Convert.ToString(data["EDLType"]);
            EDLCode = Convert.ToString(data["EDLCode"]);
        }
       
    }
}
