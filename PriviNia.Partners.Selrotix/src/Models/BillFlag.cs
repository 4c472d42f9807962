namespace PriviNia.Partners.Selrotix.Models
{
    public enum BillFlag
    {
        /// <summary>
        /// Implicit values from 0; order matters if stored.
        /// </summary>
        OnlyDollars,
        UnitsAndDollars,
        Neither,
        // The bill flags that the job cost estimate (JCCH: C, Y, N) and pending change order item
        // (PMOI: O, Y, other) queries read.
        C,
        Y,
        N,
        PercentOMatic,
        PercentComplete,
        AmountComplete
    }
}
