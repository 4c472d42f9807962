using System.Collections.Generic;

namespace Velrilin.Attachments.Sage300.ActionProcessors
{
    /// <summary>
    /// What an add or change handler gives back for its action: the result sent as the action's
    /// output and the cache changes keyed by data object path ("eq/1/data/equipment", ...).
    /// </summary>
    public class ActionHandlerReturn
    {
        public object Result { get; set; }

        public Dictionary<string, object> CacheChanges { get; set; }
    }
}
