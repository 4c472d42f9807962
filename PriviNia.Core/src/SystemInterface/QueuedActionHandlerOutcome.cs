/*
 * Describes what a queued action handler produced: an outcome kind plus optional data and cache
 * changes. The constructor is internal, so callers outside this assembly go through the
 * Successful, Failed and Terminate factories.
 */
using System;
using System.ComponentModel;
using Velrilin.Core.InterfaceSystem;

namespace PriviNia.Core.SystemInterface
{
    public class QueuedActionHandlerOutcome
    {
        public QueuedActionHandlerOutcomeType Type { get; }
        public object Data { get; }
        public object CacheChanges { get; }

        internal QueuedActionHandlerOutcome(QueuedActionHandlerOutcomeType type, object data, object cacheChanges)
        {
            // Rejects values cast from numbers that the enum does not define, such as
            // (QueuedActionHandlerOutcomeType)99, with InvalidEnumArgumentException.
            if (!Enum.IsDefined(typeof(QueuedActionHandlerOutcomeType), type))
            {
                throw new InvalidEnumArgumentException(nameof(type), (int) type, typeof(QueuedActionHandlerOutcomeType));
            }

            Type = type;
            Data = data;
            CacheChanges = cacheChanges;
        }

        public static QueuedActionHandlerOutcome Successful(object data = null, object cacheChanges = null)
        {
            return new QueuedActionHandlerOutcome(QueuedActionHandlerOutcomeType.Successful, data, cacheChanges);
        }

        /// <summary>
        /// Calling Failed with no argument or one argument lands here and leaves CacheChanges null;
        /// use the two-argument overload to carry cache changes on failure.
        /// </summary>
        public static QueuedActionHandlerOutcome Failed(object data = null)
        {
            return new QueuedActionHandlerOutcome(QueuedActionHandlerOutcomeType.Failed, data, null);
        }

        public static QueuedActionHandlerOutcome Failed(object data, object cacheChanges)
        {
            return new QueuedActionHandlerOutcome(QueuedActionHandlerOutcomeType.Failed, data, cacheChanges);
        }

        /// <summary>
        /// The reason string is stored in Data, and CacheChanges is always null for this kind.
        /// </summary>
        public static QueuedActionHandlerOutcome Terminate(string reason)
        {
            return new QueuedActionHandlerOutcome(QueuedActionHandlerOutcomeType.Terminate, reason, null);
        }
    }
}
