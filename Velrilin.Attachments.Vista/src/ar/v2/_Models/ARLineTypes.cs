/*
 * Contract starts at 1, so Material = 2, Other = 3 and F = 4, and 0 names no member; each
 * Description holds a one-letter code.
 */
namespace Velrilin.Attachments.Vista.ar.v2._Models
{
    using System.ComponentModel;

    public enum ARLineTypes
    {
        [Description("C")]
        Contract = 1,
        [Description("M")]
        Material,
        [Description("O")]
        Other,
        [Description("F")]
        F
    }
}
