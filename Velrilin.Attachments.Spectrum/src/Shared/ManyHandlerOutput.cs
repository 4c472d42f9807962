/*
 * Pairs one item's output data with the index of that item in the many-input array, plus an
 * optional message that the second constructor sets after delegating to the first.
 */
namespace Velrilin.Attachments.Spectrum.Shared
{
    public class ManyHandlerOutput
    {
        public ManyHandlerOutput(int index, object outputData)
        {
            inputIndex = index;
            data = outputData;
        }

        public ManyHandlerOutput(int index, object outputData, string message) : this(index, outputData)
        {
            this.message = message;
        }

        public int inputIndex { get; }
        public object data { get; }
        public string message { get; set; }
    }
}
