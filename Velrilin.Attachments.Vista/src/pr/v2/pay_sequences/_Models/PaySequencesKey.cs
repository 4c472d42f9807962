/*
 * Identifies a payroll pay sequence by KeyID or by company, group, end date, employee and sequence
 * number, and can hand back those natural key columns as a dictionary.
 */
using System;
using System.Collections.Generic;

namespace Velrilin.Attachments.Vista.pr.v2.pay_sequences._Models
{
    public class PaySequencesKey
    {
        public int KeyID { get; set; }
        public int PRCo { get; set; }
        public int PRGroup { get; set; }
        public string PREndDate { get; set; }
        public int Employee { get; set; }
        public int PaySeq { get; set; }

        public PaySequencesKey() { }

        /// <summary>
        /// Sets only KeyID, leaving the natural key fields at their defaults.
        /// </summary>
        public PaySequencesKey(int keyID)
        {
            KeyID = keyID;
        }

        /// <summary>
        /// Copies the five natural key columns from a row, leaving KeyID at 0. A missing column
        /// name makes the indexer throw.
        /// </summary>
        public PaySequencesKey(IDictionary<string, object> data)
        {
            PRCo = Convert.ToInt32(data["PRCo"]);
            PRGroup = Convert.ToInt32(data["PRGroup"]);
            PREndDate = Convert.ToString(data["PREndDate"]);
            Employee = Convert.ToInt32(data["Employee"]);
            PaySeq = Convert.ToInt32(data["PaySeq"]);
        }

        /// <summary>
        /// KeyID is left out, so the dictionary holds exactly the five natural key columns, named
        /// after their properties.
        /// </summary>
        public Dictionary<string, object> GetNaturalKeyProperties()
        {
            return new()
            {
                { nameof(PRCo), PRCo },
                { nameof(PRGroup), PRGroup },
                { nameof(PREndDate), PREndDate },
                { nameof(Employee), Employee },
                { nameof(PaySeq), PaySeq }
            };
        }
    }
}
