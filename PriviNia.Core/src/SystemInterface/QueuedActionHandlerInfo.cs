/*
 * Pairs a queued action handler type with its config and the action path it serves.
 */
using System;
using Velrilin.Core.InterfaceSystem;

namespace PriviNia.Core.SystemInterface
{
    public class QueuedActionHandlerInfo
    {
        /// <summary>
        /// All three arguments are required: a null for any of them throws ArgumentNullException,
        /// so every property is non-null once built.
        /// </summary>
        public QueuedActionHandlerInfo(Type handlerType, QueuedActionHandlerConfig queuedActionHandlerConfig, ActionPath dataObjectActionEndpoint)
        {
            HandlerType = handlerType ?? throw new ArgumentNullException(nameof(handlerType));
            QueuedActionHandlerConfig = queuedActionHandlerConfig ?? throw new ArgumentNullException(nameof(queuedActionHandlerConfig));
            DataObjectActionEndpoint = dataObjectActionEndpoint ?? throw new ArgumentNullException(nameof(dataObjectActionEndpoint));
        }

        public QueuedActionHandlerConfig QueuedActionHandlerConfig { get; }
        public ActionPath DataObjectActionEndpoint { get; }
        public Type HandlerType { get; }
    }
}
