/*
 * Three RFI response kinds, reply, final or forward, numbered 0 to 2.
 */
namespace PriviNia.Partners.Selrotix.Models
{
    public enum RfiResponseType
    {
        Reply,
        Final,
        Forward
    }
}
