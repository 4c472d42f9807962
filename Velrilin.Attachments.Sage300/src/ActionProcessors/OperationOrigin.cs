/*
 * Two operation origins numbered 1 and 2, so a default value of 0 matches neither.
 */
namespace Velrilin.Attachments.Sage300.ActionProcessors
{
    public enum OperationOrigin
    {
        PartnerApp = 1,
        InternalPlatform = 2
    }
}
