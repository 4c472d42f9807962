/*
 * Carries a change order line phase's KeyID alongside its JCCo, Job, ACO, ACOItem, Phase and
 * CostType fields.
 */
using Newtonsoft.Json;

namespace Velrilin.Attachments.Vista.jc.v2.change_orders._Model {
    public class ChangeOrderLinePhaseKey {
        public long KeyID { get; set; }
        public int JCCo { get; set; }
        public string Job { get; set; }
        public string ACO { get; set; }
        public string ACOItem { get; set; }
        public string Phase { get; set; }
        public int CostType { get; set; }
        
        /// <summary>
        /// Returns true for any nonzero KeyID, negative values included, regardless of the other
        /// fields.
        /// </summary>
        public bool KeyIdOnly() {
            return KeyID != 0;
        }
    }
}
