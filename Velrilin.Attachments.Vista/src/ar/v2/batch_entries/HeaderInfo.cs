/*
 * Plain data holder with three settable string properties and no behavior.
 */
namespace Velrilin.Attachments.Vista.ar.v2.batch_entries
{
    public class HeaderInfo
    {
        public string ARTransType { get; set; }

        public string GLRevAcct { set; get; }

        public string Contract { get; set; }
    }
}
