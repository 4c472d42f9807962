/*
 * Collects per-item outcomes of a multi-item operation into a success list and a failure list.
 * Each entry keeps the item's index, so callers can match results back to their inputs.
 */
using System.Collections.Generic;

namespace Velrilin.Attachments.Spectrum.Shared
{
    public class ActionManyHandlerResponse
    {
        public void AddSuccess(int index, object data, string message)
        {
            successes.Add(new ManyHandlerOutput(index, data, message));
        }

        /// <summary>
        /// Failures carry no message; the two-argument ManyHandlerOutput constructor is used.
        /// </summary>
        public void AddFailure(int index, object data)
        {
            failures.Add(new ManyHandlerOutput(index, data));
        }
        public List<ManyHandlerOutput> successes { get; set; } = new List<ManyHandlerOutput>();
        public List<ManyHandlerOutput> failures { get; set; } = new List<ManyHandlerOutput>();
    }
}
