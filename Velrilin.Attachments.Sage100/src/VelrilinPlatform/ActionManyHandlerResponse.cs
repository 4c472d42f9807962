using System.Collections.Generic;

namespace Velrilin.Attachments.Sage100.VelrilinPlatform
{
    /// <summary>
    /// Collects per-item results for a batch action. Items are keyed by their position in the input
    /// payload, not by the order they were added.
    /// </summary>
    public class ActionManyHandlerResponse
    {
        /// <summary>
        /// List of Success Output. Each item will refer back to it's corresponding <i>IndexInPayload</i> of the input payload.
        /// </summary>
        public List<ManyHandlerOutput> successes { get; set; } = new List<ManyHandlerOutput>();
        /// <summary>
        /// List of Failure Output. Each item will refer back to it's corresponding <i>IndexInPayload</i> of the input payload.
        /// </summary>
        public List<ManyHandlerOutput> failures { get; set; } = new List<ManyHandlerOutput>();

        /// <summary>
        /// Add a Success to the Success List.
        /// </summary>
        /// <param name="index">The index of the item in the input list.</param>
        /// <param name="data">The data that is to be passed back as an output item.</param>
        /// <param name="message">The message that will be associated with the individual action item.</param>
        public void AddSuccess(int index, object data, string message)
        {
            successes.Add(new ManyHandlerOutput(index, data, message));
        }

        /// <summary>
        /// Add a Failure to the Failure List.
        /// </summary>
        /// <param name="index">The index of the item in the input list.</param>
        /// <param name="data">The data that is to be passed back as an output item.</param>
        public void AddFailure(int index, object data)
        {
            // Failures carry no message; message stays null.
            failures.Add(new ManyHandlerOutput(index, data));
        }
    }

    /// <summary>
    /// One result entry for a batch; inputIndex and data are fixed once constructed.
    /// </summary>
    public class ManyHandlerOutput
    {
        /// <summary>
        /// The IndexInPayload that refers back to the input payload. 
        /// </summary>
        public int inputIndex { get; }
        /// <summary>
        /// The associated output data that is to be associated back to the input at <i>IndexInPayload</i>.
        /// </summary>
        public object data { get; }
        /// <summary>
        /// Associated success or failure message.
        /// </summary>
        public string message { get; set; }

        /// <summary>
        /// Create a new ManyHandlerOutput object.
        /// </summary>
        /// <param name="index">The index associated with the input item.</param>
        /// <param name="outputData">The data in the output item.</param>
        public ManyHandlerOutput(int index, object outputData)
        {
            this.inputIndex = index;
            this.data = outputData;
        }
        /// <summary>
        /// Create a new ManyHandlerOutput object.
        /// </summary>
        /// <param name="index">The index associated with the input item.</param>
        /// <param name="outputData">The data in the output item.</param>
        /// <param name="message">A message to attach to the output item.</param>
        public ManyHandlerOutput(int index, object outputData, string message)
        {
            this.inputIndex = index;
            this.data = outputData;
            this.message = message;
        }
    }
}
