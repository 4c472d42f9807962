/*
 * Exposes DefaultCompany read-only as an array, so several company numbers can be configured.
 */
namespace PriviNia.Partners.Selrotix.ConfigModels
{
    public interface ICompanyConfig
    {
        int[] DefaultCompany { get; }
    }
}
