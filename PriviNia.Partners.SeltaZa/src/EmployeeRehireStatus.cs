/*
 * Three outcomes of a rehire update: success, no match found, or failure.
 */
namespace PriviNia.Partners.SeltaZa
{
    public enum EmployeeRehireStatus
    {
        UpdateSuccess,
        NoMatchesFound,
        UpdateFail
    }
}
