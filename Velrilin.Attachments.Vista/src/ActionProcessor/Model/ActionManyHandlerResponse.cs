/*
 * Collects the per-item results of a many-item action, each tagged with the item's index.
 * Successes carry a message while failures carry only data. Both lists start empty and keep
 * insertion order.
 */
using System.Collections.Generic;

namespace Velrilin.Attachments.Vista.ActionProcessor.Model
{
    public class ActionManyHandlerResponse
    {
        public void AddSuccess(int index, object data, string message)
        {
            successes.Add(new ManyHandlerOutput(index, data, message));
        }

        public void AddFailure(int index, object data)
        {
            failures.Add(new ManyHandlerOutput(index, data));
        }

        public List<ManyHandlerOutput> successes { get; set; } = new List<ManyHandlerOutput>();
        public List<ManyHandlerOutput> failures { get; set; } = new List<ManyHandlerOutput>();
    }
}
