namespace PriviNia.Partners.SeltaZa.Models
{
    /// <summary>
    /// Service database copy of a PR_PAY_CYCLE_CALENDAR row; it has no key of its own, so Code
    /// stays empty.
    /// </summary>
    public class PayCycleCalendar : SeltaZaBase
    {
    }
}
