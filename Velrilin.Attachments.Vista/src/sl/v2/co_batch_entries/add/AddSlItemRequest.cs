/*
 * Holds the values for adding one item under a co and sl pair: job cost fields (jcco, job,
 * phasegrp, phase, jcctype), GL fields (glco, glacct), the wcret and smret decimals, vendor and
 * tax settings, and notes.
 */
namespace Velrilin.Attachments.Vista.sl.v2.co_batch_entries.add
{
    internal class AddSlItemRequest
    {
        public int co { get; set; }
        public string sl { get; set; }
        public int slitem { get; set; }
        public int jcco { get; set; }
        public string job { get; set; }
        public int phasegrp { get; set; }
        public string phase { get; set; }
        public int jcctype { get; set; }
        public string desc { get; set; }
        public string um { get; set; }
        public int glco { get; set; }
        public string glacct { get; set; }
        public decimal wcret { get; set; }
        public decimal smret { get; set; }
        public int vendorgrp { get; set; }
        /// <summary>
        /// supplier, taxgroup and taxtype are nullable so they can be left unset; the other int and
        /// decimal properties cannot be null and default to zero.
        /// </summary>
        public int? supplier { get; set; }
        public string notes { get; set; }
        public int? taxgroup { get; set; }
        public string taxcode { get; set; }
        public int? taxtype { get; set; }
        public decimal taxrate { get; set; }
        public decimal gstrate { get; set; }
    }
}
