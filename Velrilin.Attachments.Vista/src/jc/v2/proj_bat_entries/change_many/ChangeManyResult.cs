/*
 * Result shape for a change-many call on projection batch entries. Each Phase and CostType pair
 * lands in Successes, or in Errors together with its ActionErrorResponseV1.
 */
using PriviNia.Core.SystemInterface;
using System.Collections.Generic;

namespace Velrilin.Attachments.Vista.jc.v2.proj_bat_entries.change_many
{
    public class ChangeManyResult
    {
        public List<ChangeManySuccess> Successes { get; set; }
        public List<ChangeManyError> Errors { get; set; }
    }
    public class ChangeManyError
    {
        public string Phase { get; set; }
        public int CostType { get; set; }
        public ActionErrorResponseV1 ActionError { get; set; }
    }
    public class ChangeManySuccess
    {
        public string Phase { get; set; }
        public int CostType { get; set; }
    }
}
