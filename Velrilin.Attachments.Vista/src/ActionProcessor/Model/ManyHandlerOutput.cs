/*
 * Pairs the output of one item in a multi-item request with that item's input position, so callers
 * can match results to inputs.
 */
using Velrilin.Attachments.Vista.ActionProcessor.BatchOperations;
using System.Net.Http;

namespace Velrilin.Attachments.Vista.ActionProcessor.Model
{
    public class ManyHandlerOutput
    {
        public ManyHandlerOutput(int index, object outputData)
        {
            inputIndex = index;
            data = outputData;
        }

        /// <summary>
        /// Chains to the two-argument constructor, then adds a message, which can also be set
        /// later.
        /// </summary>
        public ManyHandlerOutput(int index, object outputData, string message) : this(index, outputData)
        {
            this.message = message;
        }

        public int inputIndex { get; }
        public object data { get; }
        public string message { get; set; }
    }
}
