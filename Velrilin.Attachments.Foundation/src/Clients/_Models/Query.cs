/*
 * One SQL command for PerformActionsAsync, which reads QueryStr and Params but never Name.
 */
namespace Velrilin.Attachments.Foundation.Clients._Models
{
    public class Query
    {
        public string Name { get; set; }
        public string QueryStr { get; set; }
        public object Params { get; set; }
    }
}
