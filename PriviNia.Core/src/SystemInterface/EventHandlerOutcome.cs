/*
 * Handler results come from the Complete and Requeue factories, each returning a nested subclass
 * whose Type reports the outcome kind.
 */
namespace PriviNia.Core.SystemInterface
{
    public abstract class EventHandlerOutcome
    {
        public abstract EventProcessingOutcomeType Type { get; }

        /// <summary>
        /// Being internal, only types in this assembly can derive from it, which keeps the set of
        /// outcome kinds closed.
        /// </summary>
        internal EventHandlerOutcome()
        {
        }

        public static EventHandlerOutcome Complete() => new SuccessfulEventHandlerOutcome();

        [System.Obsolete("This doesn't make any sense.")]
        public static EventHandlerOutcome Requeue() => new RequeueEventHandlerOutcome();

        internal class SuccessfulEventHandlerOutcome : EventHandlerOutcome
        {
            public override EventProcessingOutcomeType Type => EventProcessingOutcomeType.Complete;
        }

        internal class RequeueEventHandlerOutcome : EventHandlerOutcome
        {
            public override EventProcessingOutcomeType Type => EventProcessingOutcomeType.Requeue;
        }
    }
}
