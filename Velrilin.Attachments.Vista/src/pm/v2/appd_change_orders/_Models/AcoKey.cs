/*
 * Keys an approved change order either by company, project and ACO together or by KeyID alone. The
 * two checks tell which form a key takes.
 */
namespace Velrilin.Attachments.Vista.pm.v2.appd_change_orders._Models
{
    public class AcoKey
    {
        public int PMCo { get; set; }
        public string Project { get; set; }
        public string ACO { get; set; }
        public long KeyID { get; set; }

        /// <summary>
        /// True only when KeyID is nonzero and the natural key is incomplete. For example, KeyID 42
        /// with a null Project gives true.
        /// </summary>
        public bool KeyIdOnly()
        {
            return KeyID != default(long) && !HasNaturalKey();
        }

        /// <summary>
        /// A zero PMCo or a null Project or ACO makes this false. An empty string still counts as
        /// set.
        /// </summary>
        public bool HasNaturalKey()
        {
            return
                PMCo != default(int) &&
                Project != default(string) &&
                ACO != default(string);
        }
    }
}
