/*
 * Registers the change-detector setup in an Autofac container, in a V1 and a V2 variant. Each
 * method registers an options object that is built from the resolved IOrganizationContext and then
 * passed to the caller's configure callback. It also registers the matching provider, which
 * receives those options through its constructor. Both arguments are checked for null before
 * anything is registered.
 */
using System;
using Autofac;

namespace PriviNia.Core.SystemInterface
{
    public static class ContainerBuilderExtensions {       
        public static void AddDataObjectSqliteChangeDetector(this ContainerBuilder containerBuilder, Action<DataObjectSqliteChangeDetectorProviderOptions> configure) {
            if (containerBuilder == null) throw new ArgumentNullException(nameof(containerBuilder));
            if (configure == null) throw new ArgumentNullException(nameof(configure));


            // The lambda runs when the options are resolved, not here, so configure runs on each
            // resolve under Autofac's default per-dependency lifetime.
            containerBuilder.Register((c) => {
                var options = new DataObjectSqliteChangeDetectorProviderOptions(c.Resolve<IOrganizationContext>());
                configure(options);
                return options;
            }).AsSelf();

             // AsImplementedInterfaces exposes the provider as IDataObjectChangeDetectorProvider,
             // the same service the V2 method registers.
             containerBuilder.RegisterType<DefaultDataObjectSqliteChangeDetectorProvider>().AsImplementedInterfaces();
        }

        public static void AddDataObjectSqliteChangeDetectorV2(this ContainerBuilder containerBuilder, Action<DataObjectSqliteChangeDetectorProviderOptionsV2> configure) {
            if (containerBuilder == null) throw new ArgumentNullException(nameof(containerBuilder));
            if (configure == null) throw new ArgumentNullException(nameof(configure));


            containerBuilder.Register((c) => {
                var options = new DataObjectSqliteChangeDetectorProviderOptionsV2(c.Resolve<IOrganizationContext>());
                configure(options);
                return options;
            }).AsSelf();

             containerBuilder.RegisterType<DefaultDataObjectSqliteChangeDetectorProviderV2>().AsImplementedInterfaces();
        }    
    }
}
