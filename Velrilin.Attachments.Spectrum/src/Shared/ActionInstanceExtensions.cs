/*
 * Copies an action instance into a new object, taking the listed identity, subscriber, action,
 * status, timestamp and context fields from the source and the input JSON from the argument. The
 * source is not changed. The copy carries the same identifiers as the source, so both refer to one
 * action while holding different inputs.
 */
using Velrilin.Core.InterfaceSystem;

namespace Velrilin.Attachments.Spectrum.Shared
{
    public static class ActionInstanceExtensions
    {
        public static ActionInstance CreateActionInstanceFromManyInput(this ActionInstance source, string sourceInputJson)
        {
            ActionInstance sourceNew = new ActionInstance();
            {
                sourceNew.Id = source.Id;
                sourceNew.ActionInstanceId = source.ActionInstanceId;
                sourceNew.Subscriber = source.Subscriber;
                sourceNew.SubscriberId = source.SubscriberId;
                sourceNew.DataObjectActionId = source.DataObjectActionId;
                sourceNew.DataObjectAction = source.DataObjectAction;
                sourceNew.Status = source.Status;
                sourceNew.InputJson = sourceInputJson;
                sourceNew.CreatedUtc = source.CreatedUtc;
                sourceNew.ModifiedUtc = source.ModifiedUtc;
                sourceNew.ContextJson = source.ContextJson;
            };
            return sourceNew;
        }
    }

}
