/*
 * Immutable description of one event handler: its type, its config, a predicate that picks the
 * VelrilinEvent instances it accepts, and a factory that builds the handler from an Autofac
 * lifetime scope. The constructor rejects null for all but the factory.
 */
using System;
using Autofac;
using Velrilin.Core.InterfaceSystem;


namespace PriviNia.Core.SystemInterface
{
    class EventHandlerInfo
    {
        public EventHandlerInfo(Type handlerType, EventHandlerConfig eventHandlerConfig, Func<VelrilinEvent, bool> matchFunc, Func<ILifetimeScope, object> factoryFunc)
        {
            HandlerType = handlerType ?? throw new ArgumentNullException(nameof(handlerType));
            EventHandlerConfig = eventHandlerConfig ?? throw new ArgumentNullException(nameof(eventHandlerConfig));
            MatchFunc = matchFunc ?? throw new ArgumentNullException(nameof(matchFunc));
            // FactoryFunc is the only argument allowed to be null, so it may be absent here.
            FactoryFunc = factoryFunc;
        }

        public EventHandlerConfig EventHandlerConfig { get; }
        public Func<VelrilinEvent, bool> MatchFunc { get; }
        public Func<ILifetimeScope, object> FactoryFunc { get; }
        public Type HandlerType { get; }
    }
}
