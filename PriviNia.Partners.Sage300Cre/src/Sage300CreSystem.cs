using PriviNia.Core.ServiceDatabase;
using PriviNia.Partners.Sage300Cre;
using PriviNia.Partners.Sage300Cre.ConfigModels;

// Names the system this library serves. The Connector Service registers its [SystemCommand]
// handlers as "Sage300Cre/<command name>" and gives them the system configuration read as
// Sage300CreSystemConfig.
[assembly: VelrilinSystem(Sage300CreObjectProcessor.Sage300Cre, ConfigType = typeof(Sage300CreSystemConfig))]
