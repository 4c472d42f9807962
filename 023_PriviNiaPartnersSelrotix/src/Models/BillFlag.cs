namespace PriviNia.Partners.Selrotix.Models
{
    public enum BillFlag
    {
        /// <summary>
        /// Implicit values from 0; order matters if stored.
        /// </summary>
        OnlyDollars,
        UnitsAndDollars,
        Neither
    }
}
