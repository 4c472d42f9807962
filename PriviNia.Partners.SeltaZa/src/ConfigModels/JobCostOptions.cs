/*
 * A single download toggle for job cost data.
 */
namespace PriviNia.Partners.SeltaZa.ConfigModels
{
    public class JobCostOptions
    {
        public bool Download { get; set; }
    }
}
