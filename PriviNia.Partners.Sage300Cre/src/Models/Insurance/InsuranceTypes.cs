/*
 * Holds label strings with defaults for four coverage kinds and four compliance states, plus two
 * custom coverage slots; every value can be replaced per instance.
 */
namespace PriviNia.Partners.Sage300Cre.Models.Insurance
{
    public class InsuranceTypes
    {
        public string WorkersComp { get; set; } = "Workers Compensation";

        public string GenLiability { get; set; } = "General Liability";

        public string Automobile { get; set; } = "Automobile Liability";

        public string Umbrella { get; set; } = "Umbrella/Excess";

        /// <summary>
        /// Has no initializer, so it is null until set, as is Custom2.
        /// </summary>
        public string Custom1 { get; set; }

        public string Custom2 { get; set; }

        public string Compliant { get; set; } = "Compliant";

        public string Additional { get; set; } = "Additional";

        public string Required { get; set; } = "Required";

        public string NonCompliant { get; set; } = "Non-Compliant";
    }
}
