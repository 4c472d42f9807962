/*
 * Configuration for the conformed sync, holding the list of Sdb-to-Conformed and Conformed-to-Sdb
 * mappings.
 */
using System.ComponentModel.DataAnnotations;
using PriviNia.Core.ConfigModels;
using PriviNia.Core.ConfigModels.Synchronizer;
using PriviNia.Core.ConformedDbModels;
using PriviNia.Core.ServiceConfigSchema.Attributes;
using PriviNia.Partners.GenericConnector.CodeGen;
using PriviNia.Partners.GenericConnector.CodeGen.SqlGenerators;
using DescriptionAttribute = PriviNia.Core.ServiceConfigSchema.Attributes.DescriptionAttribute;
using TitleAttribute = PriviNia.Core.ServiceConfigSchema.Attributes.TitleAttribute;

namespace PriviNia.Partners.GenericConnector.ConfigModels
{
    /// <summary>
    /// Inherits its common settings from ConfigBase.
    /// </summary>
    public class GenericConnectorConformedSyncConfig : ConfigBase
    {
	/// <summary>
	/// Each entry produces one generated relationship class in VelrilinSqlGeneratorClass.
	/// </summary>
	[Title("SQL Generator configuration")]
	[Description("Each of these represents a mapping between a service database object and a Conformed object.")]
        public MappingConfiguration[] MappingConfigurations { get; set; }
    }
}
