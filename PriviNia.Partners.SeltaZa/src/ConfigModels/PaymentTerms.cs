/*
 * Payment terms as an enum whose two members are explicitly numbered 0 and 1.
 */
namespace PriviNia.Partners.SeltaZa.ConfigModels
{
    public enum PaymentTerms
    {
        A = 0,
        B = 1
    }
}
