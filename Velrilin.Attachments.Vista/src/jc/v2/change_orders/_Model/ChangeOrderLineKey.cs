/*
 * Carries a change order line's KeyID alongside its JCCo, Job, ACO and ACOItem fields.
 */
using Newtonsoft.Json;

namespace Velrilin.Attachments.Vista.jc.v2.change_orders._Model {
    public class ChangeOrderLineKey {
                public long KeyID { get; set; }
        public int JCCo { get; set; }
        public string Job { get; set; }
        public string ACO { get; set; }
        public string ACOItem { get; set; }

        /// <summary>
        /// Returns true for any nonzero KeyID, negative values included, and ignores the other
        /// fields.
        /// </summary>
        public bool KeyIdOnly() {
            return KeyID != 0;
        }
    }
}
