/*
 * Company settings for AP lines, held as group numbers, string flags and a message. Only glco and
 * emgrp are nullable, so those two can be absent while the other numbers read as zero when unset.
 */
namespace PriviNia.Partners.Selrotix.DatabaseAccessors.ApInvoices.Unapproved.Models
{
    public class ApLineCompanyConfiguration
    {
        public int? glco { get; set; }
        public string glcostoveride { get; set; }
        public int matlgroup { get; set; }
        public int phasegrp { get; set; }
        public int taxgrp { get; set; }
        public int? emgrp { get; set; }
        public string burdenyn { get; set; }
        public string allowcostcodechg { get; set; }
        public int vendorgroup { get; set; }
        public string emcomatllastusedyn { get; set; }
        public string msg { get; set; }

    }
}
