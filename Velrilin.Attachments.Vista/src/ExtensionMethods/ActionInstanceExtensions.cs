/*
 * Builds a copy of an ActionInstance that keeps the source's identifying, status, timestamp and
 * context values but uses a different InputJson.
 */
using Velrilin.Core.InterfaceSystem;

namespace Velrilin.Attachments.Vista.ExtensionMethods
{
    public static class ActionInstanceExtensions
    {
        /// <summary>
        /// The source is not modified. The new instance gets the same property values, so any
        /// reference-typed ones point at the same objects as the source's.
        /// </summary>
        public static ActionInstance CreateActionInstanceFromManyInput(this ActionInstance source, string sourceInputJson)
        {
            return new ActionInstance
            {
                Id = source.Id,
                ActionInstanceId = source.ActionInstanceId,
                Subscriber = source.Subscriber,
                SubscriberId = source.SubscriberId,
                DataObjectActionId = source.DataObjectActionId,
                DataObjectAction = source.DataObjectAction,
                Status = source.Status,
                InputJson = sourceInputJson,
                CreatedUtc = source.CreatedUtc,
                ModifiedUtc = source.ModifiedUtc,
                ContextJson = source.ContextJson
            };
        }
    }
}
