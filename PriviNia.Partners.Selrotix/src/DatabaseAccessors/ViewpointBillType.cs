/*
 * Viewpoint record kinds named by four-letter codes, numbered 0 to 10.
 */
namespace PriviNia.Partners.Selrotix.DatabaseAccessors
{
    public enum ViewpointBillType
    {
        APUI,
        APUL,
        ARBH,
        ARBL,
        JCCB,
        EMBF,
        PRTB,
        ARCM,
        POHB,
        POIB,
        PMSM
    }
}
