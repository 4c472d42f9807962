namespace Velrilin.Attachments.Vista.ActionProcessor.Model
{
    /// <summary>
    /// Top Level Bill Type Tells (Blank / N): Default, (B): Subsidiary, (T or P): Retainage
    /// </summary>
    public enum BillTypeFlag
    {
        /// <summary>
        /// Names must stay single letters since the letter itself is the stored flag value.
        /// </summary>
        B,
        N,
        T,
        P,
    }
}
