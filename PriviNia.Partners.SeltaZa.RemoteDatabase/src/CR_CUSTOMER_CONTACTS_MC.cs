/*
 * Carries the three identifying fields of a customer contact record, each marked with
 * UniqueIdentifierAttribute; Contact_ID is an int, so an unset value reads as zero.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PriviNia.Core.RecordProcessor;

namespace PriviNia.Partners.SeltaZa.RemoteDatabase
{
    public class CR_CUSTOMER_CONTACTS_MC
    {
        [UniqueIdentifierAttribute] public string Company_Code { get; set; }
        [UniqueIdentifierAttribute] public string Customer_Code { get; set; }
        [UniqueIdentifierAttribute] public int Contact_ID { get; set; }
    }
}
