namespace PriviNia.Core.UniApiModels
{
    /// <summary>
    /// Indicator that describes the rate of pay for the payroll record
    /// </summary>
    public enum PayType
    {
        /// <summary>
        /// Record of hours expended at normal rates of pay
        /// </summary>
        Standard = 1,
        /// <summary>
        /// Record of hours worked at time-and-a-half (ordinary rate of pay * 1.5)
        /// </summary>
        Overtime,
        /// <summary>
        /// Record of hours worked at double the normal rate of pay
        /// </summary>
        DoubleTime
    }
}
