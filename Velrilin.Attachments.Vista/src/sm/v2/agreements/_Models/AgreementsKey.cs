/*
 * Identifies one agreement by its SMAgreementID plus the SMCo, Agreement and Revision triple.
 * Dapper fills it through the parameterless constructor, and the other constructor builds it from
 * a saved row.
 */
using System.Collections.Generic;

namespace Velrilin.Attachments.Vista.sm.v2.agreements._Models
{
    public class AgreementsKey
    {
        public AgreementsKey() { }

        public AgreementsKey(IDictionary<string, object> savedCustomer)
        {
            // Each field is parsed from its string form, so a missing key or non-numeric text
            // throws here.
            SMAgreementID = int.Parse(savedCustomer["SMAgreementID"].ToString());
            SMCo = int.Parse(savedCustomer["SMCo"].ToString());
            Agreement = savedCustomer["Agreement"].ToString();
            Revision = int.Parse(savedCustomer["Revision"].ToString());
        }

        public int SMAgreementID { get; set; }
        public int SMCo { get; set; }
        public string Agreement { get; set; }
        public int Revision { get; set; }
    }
}
