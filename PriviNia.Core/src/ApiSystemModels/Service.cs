/*
 * Entity Framework models for a service and its per-organization configuration. Service carries a
 * unique name, its owning System, an optional cloud instance and runner settings.
 * ServiceConfigurationBase links one Organization to one Service and holds its configuration as
 * JSON text, which ConfigurationAs turns into typed objects. Its Get methods serve the
 * organization and service context interfaces. They answer from loaded navigation properties, or
 * else from the raw foreign-key columns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using PriviNia.Core.Plugins.ServiceRunner;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;


namespace PriviNia.Core.ApiSystemModels
{
	public class Service
	{
		public int Id { get; set; }
		/// <summary>
		/// Service names are unique across the table and at most 128 characters long, so a
		/// duplicate name fails when saved.
		/// </summary>
		[Index("IX_Services_ServiceName_Unique", IsUnique = true)]
		[MaxLength(128)]
		public string ServiceName { get; set; }
		
		/// <summary>
		/// The database fills this column, so a value set in code is not written on insert.
		/// </summary>
		[Required]
		[DatabaseGenerated(DatabaseGeneratedOption.Computed)]
		public DateTime CreatedUtc { get; set; }
        
		public ICollection<Organization> Organizations { get; set; }
		
		public ServiceType ServiceType { get; set; }

		[Index("IX_IsConnectorAppService")]
		public bool IsConnectorAppService { get; set; }

		/// <summary>
		/// SystemId is the required foreign key behind System. CloudServiceInstance_Id is nullable,
		/// so a service may have no cloud instance.
		/// </summary>
		[ForeignKey("SystemId")]
		public virtual System System { get; set; }
		public int SystemId { get; set; }

		[ForeignKey("CloudServiceInstance_Id")]
		public virtual CloudServiceInstance CloudServiceInstance { get; set; }
		public int? CloudServiceInstance_Id { get; set; }
		
        /// <summary>
        /// In our terminology, a "Runner" is what exports the data - it reads from one system and pushes it into a conformed database,
        /// so when deployed, it would be listed under one of the "Source Systems" or "Source Apps." 
        /// </summary>
		public RunnerType? RunnerType { get; set; }

		/// <summary>
		/// The exe straing used to start an application like console app, used for custom applications
		/// </summary>
		public string ServiceRunnerExeArguments { get; set; }
		
		[DefaultValue(0)]
		public bool AllowMultipleQueuedJobRunsForConnectorService { get; set; }
		
		public string ConfigSchema { get; set; }
		
		public string FormDefinition { get; set; }
	}

	/// <summary>
	/// Rows are stored in the ServiceConfigurations table. The unique index spans Organization_Id,
	/// Service_Id and Archived in that order, so each organization and service pair can have at
	/// most one unarchived row and one archived row.
	/// </summary>
	[Table("ServiceConfigurations")]
	public class ServiceConfigurationBase : Plugins.IConfigurable, IOrganizationContext, IServiceContext
	{
		public int Id { get; set; }

		/// <summary>
		/// JSON holds this as the member name rather than its number, and new instances start as
		/// User.
		/// </summary>
		[JsonConverter(typeof(StringEnumConverter))]
		public ConfigurationSourceType SourceType { get; set; } = ConfigurationSourceType.User;
		public string Description { get; set; }

		public string Configuration { get; set; }
		
		/// <summary>
		/// This flag is not stored in the database and lives only on the in-memory object.
		/// </summary>
		[NotMapped]
		public bool IsAudit { get; set; }

		[ForeignKey(nameof(ServiceConfigurationBase.Service_Id))]
		public virtual Service Service { get; set; }

		[Required]
		[DatabaseGenerated(DatabaseGeneratedOption.Computed)]
		public DateTime CreatedUtc { get; set; }
		
		[ForeignKey("Organization_Id")]
		public virtual Organization Organization { get; set; }		

		[Index("IX_UniqueServiceConfiguration", 1)]
		public int Organization_Id { get; set; }
		
		[Index("IX_UniqueServiceConfiguration", 2)]
		public int Service_Id { get; set; }
		
		[StringLength(128)]
		public string LastModifiedBy { get; set; }
		
		public ICollection<ServiceRunnerJobLog> ServiceRunnerJobLogs { get; set; }

		/// <summary>
		/// Read-only alias of Configuration, also left out of the mapping.
		/// </summary>
		[NotMapped]
		public string ConfigurationJson => Configuration;

		/// <summary>
		/// Returns null when Configuration is null, empty or whitespace. Otherwise Newtonsoft
		/// deserializes the JSON into T, so malformed text throws from the deserializer.
		/// </summary>
		public virtual T ConfigurationAs<T>() where T : class
		{
			return string.IsNullOrWhiteSpace(Configuration) ? default(T) : Newtonsoft.Json.JsonConvert.DeserializeObject<T>(Configuration);
		}

		/// <summary>
		/// Unlike the generic overload, this passes the text to the deserializer with no blank
		/// check and returns an object of the given runtime type.
		/// </summary>
		public object ConfigurationAs(Type type)
		{
			return Newtonsoft.Json.JsonConvert.DeserializeObject(this.ConfigurationJson, type);
		}

		public Organization GetOrganization() => Organization;

		/// <summary>
		/// Prefers the loaded Organization's Id and falls back to the Organization_Id column when
		/// the navigation is not loaded. For example, Organization null with Organization_Id 7
		/// gives 7.
		/// </summary>
		public int GetOrganizationId() => Organization?.Id ?? Organization_Id;

		public Service GetService() => Service;

		/// <summary>
		/// Uses the same fallback as GetOrganizationId, with Service and Service_Id.
		/// </summary>
		public int GetServiceId() => Service?.Id ?? Service_Id;

        public string ServiceRunnerExeArguments { get; set; }
        public int? IntegrationFeatureResourceId { get; set; }
		public int? SourceId { get; set; }
		[Index("IX_UniqueServiceConfiguration", 3)]
        public bool Archived { get; set; }
        public DateTimeOffset? ArchivedDate { get; set; }
		/// <summary>
		/// Starts as an empty list, so events can be added to a new configuration without a null
		/// check.
		/// </summary>
		public virtual ICollection<ConformedDbModels.Event> Events { get; set; } = new List<ConformedDbModels.Event>();
    }
}
