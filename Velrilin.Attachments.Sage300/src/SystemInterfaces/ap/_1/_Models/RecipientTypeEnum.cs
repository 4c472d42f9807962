/*
 * Recipient types, each carrying Description text. Individual's description is Individually rather
 * than its member name, and the values are implicitly 0 to 2.
 */
using System.ComponentModel;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.ap._1._Models
{
    public enum RecipientTypeEnum
    {
        [Description("Corporation")]
        Corporation,
        [Description("Partnership")]
        Partnership,
        [Description("Individually")]
        Individual,
    }
}
