/*
 * Decides, per data type and system, whether a sync step may run, using component settings taken
 * from an organization's integration subscriptions. The reflective Init finds IntegrationConfig
 * subclasses whose SourceAndTargetSystemsAttribute matches a subscription's two system names. It
 * then deserializes that subscription's JSON into typed component settings and appends one tuple
 * per attributed component type to ConfigTupleList. The matched subscription is kept in shared
 * state that the four SyncAllowed methods read, and until some Init sets it they all return true.
 * Init must run before those checks, and repeated Init calls add to the list rather than replace
 * it.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using PriviNia.Core.ApiSystemModels;
using PriviNia.Core.Integrations;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PriviNia.Core
{
    public class IntegrationConfigHack
    {
        /// <summary>
        /// Created in the constructor and used only by Init(int) to read subscriptions.
        /// </summary>
        private readonly AccountDbContext _confContext;
        /// <summary>
        /// Starts as the IntegrationConfig base type. A match in the reflective Init replaces it;
        /// its namespace then selects the component configuration types, and the type itself is the
        /// target of JSON deserialization.
        /// </summary>
        private Type _integrationConfigurationType;
        /// <summary>
        /// Each tuple holds a component configuration type, its settings object, and the data type
        /// from its IntegrationConfigAttribute. Lookups by data type take the last matching entry,
        /// while the lookup by type needs exactly one.
        /// </summary>
        public List<Tuple<Type, IntegrationComponentConfig, Datatype?>> ConfigTupleList;
        /// <summary>
        /// The subscription the checks compare system ids against; while null, every check returns
        /// true.
        /// </summary>
        private IntegrationSubscription? _integrationSubscription;
        /// <summary>
        /// Set by the reflective Init when more than one active subscription shares the kept
        /// subscription's target system name, or more than one shares its source system name. Once
        /// set, every check passes for the kept target system id.
        /// </summary>
        public bool MultipleTargetIntegrations;

        /// <summary>
        /// The UTC times (as text) of the first and of the latest run that an uploader recorded on
        /// this object before saving it.
        /// </summary>
        public string Rfirst { get; set; }
        public string Rsince { get; set; }

        public IntegrationConfigHack()
        {
            _confContext = new AccountDbContext();
            ConfigTupleList = new List<Tuple<Type, IntegrationComponentConfig, Datatype?>>();
            _integrationSubscription = null;
            MultipleTargetIntegrations = false;
            _integrationConfigurationType = typeof(IntegrationConfig);
        }

        /// <summary>
        /// Values tag component configurations through IntegrationConfigAttribute and select them
        /// in the SyncAllowed checks.
        /// </summary>
        public enum Datatype
        {
            Employees,
            VendorContacts,
            Vendors,
            CostTypes,
            Departments,
            StdCostcodes,
            ProjectBudgetLines,
            ProjectCostCodes,
            Projects,
            PurchaseOrders,
            PurchaseOrderChangeOrders,
            Subcontracts,
            SubcontractChangeOrders,
            ProjectVendors,
            ProjectVendorContacts,
            Users,
            CostCodes,
            Equipment,
            PrimeContracts,
            BudgetModifications,
            Requisitions
        }

        /// <summary>
        /// Fills the state directly from ready tuples, bypassing reflection and JSON;
        /// MultipleTargetIntegrations is left as it was.
        /// </summary>
        public void Init(List<Tuple<Type, IntegrationComponentConfig, Datatype?>> configTupleList,
            IntegrationSubscription? integrationSubscription)
        {
            ConfigTupleList.AddRange(configTupleList);
            _integrationSubscription = integrationSubscription;
        }

        /// <summary>
        /// Loads the organization's active subscriptions without change tracking and hands them to
        /// the reflective Init.
        /// </summary>
        public async Task Init(int organizationId)
        {
            var integrationSubscriptions = await _confContext.IntegrationSubscriptions.AsNoTracking().Where(x=> x.OrganizationId == organizationId && x.Active == true).ToListAsync();
            Init(integrationSubscriptions);
        }
        
        public void Init(List<IntegrationSubscription> organizationSubscriptions)
        {
            // Only direct subclasses of IntegrationConfig in the assembly holding this class are
            // considered, so a deeper subclass is skipped.
            var integrationConfigurations = Assembly.GetExecutingAssembly().GetTypes()
                .Where(t => t.BaseType == typeof(IntegrationConfig)).ToList();

            var activeIntegrationSubscriptions = organizationSubscriptions.Where(s => s.Active).ToList();

            foreach (var integrationConfiguration in integrationConfigurations)
            {
                foreach (var integrationSubscription in activeIntegrationSubscriptions)
                {
                    var integration = integrationSubscription.Integration;

                    var incomingSourceSystemName = integration.SourceSystem.Name;
                    var incomingTargetSystemName = integration.TargetSystem.Name;

                    var sourceAndTargetSystemsAttribute = integrationConfiguration
                        .GetCustomAttribute<SourceAndTargetSystemsAttribute>();

                    if (sourceAndTargetSystemsAttribute != null)
                    {
                        var sourceSystemName = sourceAndTargetSystemsAttribute.SourceSystemName;
                        var targetSystemName = sourceAndTargetSystemsAttribute.TargetSystemName;

                        // The match ignores direction because && binds tighter than ||: with
                        // attribute systems A to B, a subscription from B to A also matches.
                        if ((incomingSourceSystemName == sourceSystemName) &&
                            (incomingTargetSystemName == targetSystemName) ||
                            (incomingSourceSystemName == targetSystemName) &&
                            (incomingTargetSystemName == sourceSystemName))
                        {
                            // Must be set before the call below, because Init(intSub) reads it for
                            // the component namespace and the deserialization type; later matches
                            // overwrite it.
                            _integrationConfigurationType = integrationConfiguration;

                            // A subscription with empty JSON adds no tuples and is not kept, so
                            // the last matching subscription that has JSON becomes the kept one.
                            if (!string.IsNullOrEmpty(integrationSubscription.ConfigurationJson))
                                Init(integrationSubscription);
                        }
                    }
                }
            }

            // Without a kept subscription, the flag stays as it was and every check returns true.
            if (_integrationSubscription == null) return;

            if (activeIntegrationSubscriptions.Count(aIs =>
                aIs.Integration.TargetSystem.Name == _integrationSubscription.Integration.TargetSystem.Name) > 1 ||
                activeIntegrationSubscriptions.Count(aIs =>
                    aIs.Integration.SourceSystem.Name == _integrationSubscription.Integration.SourceSystem.Name) > 1)
                MultipleTargetIntegrations = true;
        }

        /// <summary>
        /// Keeps the subscription first, even if deserialization later yields nothing. It then adds
        /// one tuple per direct IntegrationComponentConfig subclass that sits in the matched
        /// configuration type's namespace and carries IntegrationConfigAttribute.
        /// </summary>
        private void Init(IntegrationSubscription intSub)
        {
            _integrationSubscription = intSub;
            
            var integrationConfiguration = DeserializeIntegrationSubscriptionConfig(intSub);

            // In the null case the subscription stays kept, but no tuples are added.
            if (integrationConfiguration?.ComponentConfigurations == null) return;

            var configList = integrationConfiguration.ComponentConfigurations;

            var nameSpace = _integrationConfigurationType.Namespace;

            var integrationComponentConfigurations = Assembly.GetExecutingAssembly().GetTypes()
                .Where(t =>
                    string.Equals(t.Namespace, nameSpace, StringComparison.Ordinal) &&
                    t.BaseType == typeof(IntegrationComponentConfig)).ToList();

            foreach (var integrationConfigType in integrationComponentConfigurations)
            {
                var activator = Activator.CreateInstance(integrationConfigType) as IntegrationComponentConfig;
                var integrationConfigAttribute = integrationConfigType.GetCustomAttribute<IntegrationConfigAttribute>();

                if (integrationConfigAttribute != null)
                {
                    var configName = integrationConfigAttribute.Name;
                    var datatype = integrationConfigAttribute.Datatype;

                    // Settings are found by the attribute's Name among the deserialized keys. A
                    // component with no entry gets an inactive instance of its own type, so the
                    // lookup by type still finds it.
                    var config = configList.ContainsKey(configName) ? configList[configName] : null;
                    config ??= NoIntegrationConfig(integrationConfigType);

                    var integrationComponentConfig = config;
                    var configTuple = new Tuple<Type, IntegrationComponentConfig, Datatype?>(
                        integrationConfigType,
                        integrationComponentConfig,
                        datatype);

                    ConfigTupleList.Add(configTuple);
                }
            }
        }

        /// <summary>
        /// Reads the JSON twice. First, each key under ComponentConfigurations is deserialized into
        /// the CLR type named by the integration component of that name. Then the whole text is
        /// deserialized into the current configuration type, and its component dictionary is
        /// replaced by the typed one.
        /// </summary>
        protected IntegrationConfig? DeserializeIntegrationSubscriptionConfig(
            IntegrationSubscription integrationSubscription)
        {
            var json = integrationSubscription.ConfigurationJson;
            var configurationJson = JObject.Parse(json);

            var integrationComponentConfigDict = new Dictionary<string, IntegrationComponentConfig>();
            if (configurationJson.Value<JObject>("ComponentConfigurations") is
                { } integrationComponentConfigs)
            {
                foreach (var item in integrationComponentConfigs)
                {
                    var name = item.Key;
                    var integrationComponent =
                        integrationSubscription.Integration.IntegrationComponents.SingleOrDefault(c =>
                            c.Integration_Id == integrationSubscription.IntegrationId && c.Name == name);

                    if (integrationComponent != null)
                    {
                        // Passing true makes an unresolvable type name throw rather than return
                        // null.
                        var classType = Type.GetType(integrationComponent.ConfigClrAssemblyQualifiedName, true)!;
                        var integrationComponentConfig = JsonConvert.DeserializeObject(item.Value.ToString(), classType);
                        integrationComponentConfigDict.Add(name, (IntegrationComponentConfig) integrationComponentConfig!);
                    }
                }
            }

            var integrationConfiguration =
                (IntegrationConfig) JsonConvert.DeserializeObject(json, _integrationConfigurationType)!;

            integrationConfiguration.ComponentConfigurations = integrationComponentConfigDict;
            return integrationConfiguration;
        }

        /// <summary>
        /// With a kept subscription, the component must be Active and its direction must run toward
        /// the given system: SourceToTarget for the target id, TargetToSource for the source id.
        /// The result is then whether its activation state has the Active flag, and an id matching
        /// neither system gives false. Example: target id 7, systemId 7, an Active component with
        /// SourceToTarget direction and Active state gives true.
        /// </summary>
        public bool ServiceSyncAllowed(Datatype datatype, int systemId)
        {
            var config = GetIntegrationComponentConfig(datatype);
            if (_integrationSubscription is not null)
            {
                // When several subscriptions share a system name, the kept target system id is let
                // through unchecked.
                if (!MultipleTargetIntegrations || systemId != _integrationSubscription.Integration.TargetSystemId)
                {
                    if (config.Active)
                        if (systemId == _integrationSubscription.Integration.TargetSystemId &&
                            config.Direction.HasFlag(IntegrationComponentDirection.SourceToTarget) ||
                            systemId == _integrationSubscription.Integration.SourceSystemId &&
                            config.Direction.HasFlag(IntegrationComponentDirection.TargetToSource))
                            return config.ActivationState.HasFlag(IntegrationComponentActivationState.Active);

                    return false;
                }

                return true;
            }
            return true;
        }

        /// <summary>
        /// Same shape as ServiceSyncAllowed with the directions swapped: the target id needs
        /// TargetToSource and the source id needs SourceToTarget.
        /// </summary>
        public bool ConfSyncAllowed(Datatype datatype, int sourceSystemId)
        {
            var config = GetIntegrationComponentConfig(datatype);
            if (_integrationSubscription is not null)
            {
                if (!MultipleTargetIntegrations || sourceSystemId != _integrationSubscription.Integration.TargetSystemId)
                {
                    if (config.Active)
                        if (sourceSystemId == _integrationSubscription.Integration.TargetSystemId &&
                            config.Direction.HasFlag(IntegrationComponentDirection.TargetToSource) ||
                            sourceSystemId == _integrationSubscription.Integration.SourceSystemId &&
                            config.Direction.HasFlag(IntegrationComponentDirection.SourceToTarget))
                            return config.ActivationState.HasFlag(IntegrationComponentActivationState.Active);

                    return false;
                }

                return true;
            }
            return true;
        }

        /// <summary>
        /// Ignores direction and which system systemId is. Apart from the pass for the target id
        /// when several integrations share a system, it needs only Active and any one of four
        /// activation states.
        /// </summary>
        public bool UploadSyncAllowed(Datatype datatype, int systemId)
        {
            var config = GetIntegrationComponentConfig(datatype);
            if (_integrationSubscription is not null)
            {
                if (!MultipleTargetIntegrations || systemId != _integrationSubscription.Integration.TargetSystemId)
                    return config.Active && (
                        config.ActivationState.HasFlag(IntegrationComponentActivationState.Active) ||
                        config.ActivationState.HasFlag(IntegrationComponentActivationState.DataAuditNeeded) ||
                        config.ActivationState.HasFlag(IntegrationComponentActivationState
                            .EvaluatingForDataAudit) || config.ActivationState.HasFlag(
                        IntegrationComponentActivationState
                            .ReadyForActivation));

                return true;
            }
            return true;
        }

        /// <summary>
        /// Same conditions as ServiceSyncAllowed, system for system and flag for flag.
        /// </summary>
        public bool DownloadSyncAllowed(Datatype datatype, int systemId)
        {
            var config = GetIntegrationComponentConfig(datatype);
            if (_integrationSubscription is not null)
            {
                if (!MultipleTargetIntegrations || systemId != _integrationSubscription.Integration.TargetSystemId)
                {
                    if (config.Active)
                        if (systemId == _integrationSubscription.Integration.TargetSystemId &&
                            config.Direction.HasFlag(IntegrationComponentDirection.SourceToTarget) ||
                            systemId == _integrationSubscription.Integration.SourceSystemId &&
                            config.Direction.HasFlag(IntegrationComponentDirection.TargetToSource))
                            return config.ActivationState.HasFlag(IntegrationComponentActivationState.Active);

                    return false;
                }

                return true;
            }
            return true;
        }

        /// <summary>
        /// Returns the last entry for the data type, or an inactive default when there is none, so
        /// the callers never get null.
        /// </summary>
        private IntegrationComponentConfig GetIntegrationComponentConfig(Datatype datatype)
        {
            // Enumerable.Reverse yields a reversed sequence without reordering the list, unlike
            // List.Reverse, so the most recently added tuple for a data type wins.
            foreach (var ctl in Enumerable.Reverse(ConfigTupleList))
                if (datatype == ctl.Item3)
                    return ctl.Item2 ?? NewIntegrationComponentConfig();

            return NewIntegrationComponentConfig();
        }

        /// <summary>
        /// Builds the given subtype through its parameterless constructor, so the settings keep the
        /// exact type that the lookup by type casts to, with everything switched off.
        /// </summary>
        protected IntegrationComponentConfig NoIntegrationConfig(Type integrationConfigType)
        {
            var integrationConfig = (IntegrationComponentConfig)Activator.CreateInstance(integrationConfigType)!;

            integrationConfig.ActivationState = IntegrationComponentActivationState.Inactive;
            integrationConfig.Active = false;
            integrationConfig.Direction = IntegrationComponentDirection.None;

            return integrationConfig;
        }

        /// <summary>
        /// Base-type fallback for a data type with no tuple; each call makes a new instance.
        /// </summary>
        private static IntegrationComponentConfig NewIntegrationComponentConfig()
        {
            return new IntegrationComponentConfig()
                {ActivationState = IntegrationComponentActivationState.Inactive, Active = false, Direction = IntegrationComponentDirection.None};
        }

        /// <summary>
        /// Matches the exact type in Item1 and returns null when it is absent. SingleOrDefault
        /// throws when the type was added more than once, as happens after two subscriptions match
        /// or after Init runs twice.
        /// </summary>
        public TIntegrationComponentConfig? GetIntegrationComponentConfig<TIntegrationComponentConfig>()
            where TIntegrationComponentConfig : IntegrationComponentConfig
        {
            var integrationComponentConfig = ConfigTupleList.SingleOrDefault((ctl) => ctl.Item1 == typeof(TIntegrationComponentConfig))?.Item2;

            return (TIntegrationComponentConfig?) integrationComponentConfig;
        }
    }
}
