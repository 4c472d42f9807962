using PriviNia.Core.ServiceDatabase;
using PriviNia.Partners.Selrotix.ConfigModels;

// Names the system this library serves (its object processor and system configurations are named
// "Selrotix"). The Connector Service registers its [SystemCommand] handlers as
// "Selrotix/<command name>" and gives them the system configuration read as
// ConnectionAndStandardConfigs.
[assembly: VelrilinSystem("Selrotix", ConfigType = typeof(ConnectionAndStandardConfigs))]
