namespace PriviNia.Partners.Selrotix.Models
{
    public enum TaxType
    {
        // valid values are 1, 2, 3
        Sales = 1,
        Use,
        VAT
    }
}
