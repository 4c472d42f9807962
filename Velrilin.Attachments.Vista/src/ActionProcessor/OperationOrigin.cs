/*
 * Origin of an operation; values start at 1, so default(OperationOrigin) is 0 and matches neither
 * member.
 */
namespace Velrilin.Attachments.Vista.ActionProcessor
{
    public enum OperationOrigin
    {
        PartnerApp = 1,
        InternalPlatform = 2,
    }
}
