/*
 * Plain holder of a PO number, a job number and a company code, with no base class.
 */
namespace PriviNia.Partners.SeltaZa.Models
{
    public class PackingListTransition
    {
        public string PoNumber { get; set; }

        public string JobNumber { get; set; }

        public string CompnayCode {get; set;}
    }
}
