/*
 * Registers one data reader per job-cost object pointer and hands the base service a change
 * detector for each pointer through an injected provider. Every registration runs in the
 * constructor, after the base constructor, and sets the upload flag from the `Enable` value of the
 * matching section of `Config.ApiConfig`. Two readers, cost detail and cost detail period, take
 * their own config type, which also carries a month filter and a lookback period. The provider is
 * stored before any registration and is used only when the base class asks for a detector.
 */
using Autofac;
using ChangeAndDeletionTooling;
using Velrilin.Attachments.Vista.ConfigModels;
using Velrilin.Attachments.Vista.shared.data_reader.filters;
using GnetLogger;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using System.Net.Http;
using System.Threading;
using Velrilin.Attachments.Vista.jc.v2.budget_codes;
using Velrilin.Attachments.Vista.jc.v2.change_orders;
using Velrilin.Attachments.Vista.jc.v2.company_parameters;
using Velrilin.Attachments.Vista.jc.v2.contracts;
using Velrilin.Attachments.Vista.jc.v2.contract_close_batch;
using Velrilin.Attachments.Vista.jc.v2.cost_adj_bat_entries;
using Velrilin.Attachments.Vista.jc.v2.cost_adj_batches;
using Velrilin.Attachments.Vista.jc.v2.cost_types;
using Velrilin.Attachments.Vista.jc.v2.departments;
using Velrilin.Attachments.Vista.jc.v2.fixed_rate_templates;
using Velrilin.Attachments.Vista.jc.v2.insurance_templates;
using Velrilin.Attachments.Vista.jc.v2.job_phases;
using Velrilin.Attachments.Vista.jc.v2.jobs;
using Velrilin.Attachments.Vista.jc.v2.liability_templates;
using Velrilin.Attachments.Vista.jc.v2.mat_use_bat_entries;
using Velrilin.Attachments.Vista.jc.v2.mat_use_batches;
using Velrilin.Attachments.Vista.jc.v2.metric_conversions;
using Velrilin.Attachments.Vista.jc.v2.original_estimates;
using Velrilin.Attachments.Vista.jc.v2.phases;
using Velrilin.Attachments.Vista.jc.v2.project_managers;
using Velrilin.Attachments.Vista.jc.v2.std_item_codes;
using Velrilin.Attachments.Vista.jc.v2.cost_detail;
using Velrilin.Attachments.Vista.jc.v2.cost_detail_period;
using Velrilin.Attachments.Vista.jc.v2.progress_batches;
using Velrilin.Attachments.Vista.jc.v2.progress_bat_entries;
using Velrilin.Attachments.Vista.jc.v2.proj_bat_entries;
using Velrilin.Attachments.Vista.jc.v2.proj_batches;
using Velrilin.Attachments.Vista.jc.v2.contract_cls_entries;
using Velrilin.Attachments.Vista.jc.v2.projection_notes;

namespace Velrilin.Attachments.Vista.jc.v2
{
	/// <summary>
	/// The attribute ties this class to `ServiceRunnerName` and to the two config types that also
	/// appear as the generic arguments of the base class.
	/// </summary>
	[ServiceRunner(ServiceRunnerName, typeof(CacheWriterConfig), typeof(ViewpointSystemConfig))]
	public class CacheWriter : CacheWriterServiceWithDiffySupportV2<CacheWriterConfig, ViewpointSystemConfig>
	{
                /// <summary>
                /// This is set once in the constructor. `GetChangeDetector` is its only reader.
                /// </summary>
                private readonly IDataObjectChangeDetectorProvider _dataObjectChangeDetectorProvider;
                /// <summary>
                /// Registrations below follow the same `vista/jc/2` prefix with an object name
                /// appended.
                /// </summary>
                internal const string ServiceRunnerName = "vista/jc/2 Cache Writer";
                //Service Logic
                public CacheWriter(IServiceJobContext jobContext, IDataObjectChangeDetectorProvider dataObjectChangeDetectorProvider, IHttpClientFactory httpClientFactory, ILogger logger, CancellationToken cancellationToken) : base(jobContext, httpClientFactory, logger, cancellationToken)
                {
                    // It is assigned first so the field is set before any registration call that
                    // might lead to a detector lookup.
                    _dataObjectChangeDetectorProvider = dataObjectChangeDetectorProvider;
                    // Every null-conditional link feeds `?? false`. If `Config`, `ApiConfig` or
                    // the section is null, the reader is still registered but with `UploadObject`
                    // false. For example, a config with no `budget_codes` section gives `Enable`
                    // as null, and so false.
                    RegisterDataReader<budget_codes.DataReader>("vista/jc/2/budget_codes", new CacheWriterObjectConfig{ UploadObject = Config?.ApiConfig?.budget_codes?.Enable ?? false });
                    RegisterDataReader<change_orders.DataReader>("vista/jc/2/change_orders", new CacheWriterObjectConfig{ UploadObject = Config?.ApiConfig?.change_orders?.Enable ?? false });
                    RegisterDataReader<company_parameters.DataReader>("vista/jc/2/company_parameters", new CacheWriterObjectConfig{ UploadObject = Config?.ApiConfig?.company_parameters?.Enable ?? false });
                    // Config property names do not always match the pointer text: `Contracts`,
                    // `JobPhases` and `ContractCloseBatch` differ in casing or wording. When
                    // adding or editing a line, copy the property name from the config model, not
                    // from the pointer.
                    RegisterDataReader<contracts.DataReader>("vista/jc/2/contracts", new CacheWriterObjectConfig{ UploadObject = Config?.ApiConfig?.Contracts?.Enable ?? false });
                    // Qualified reader names such as `contract_headers.DataReader` resolve against
                    // the enclosing `jc.v2` namespace, so this line needs no using directive of
                    // its own.
                    RegisterDataReader<contract_headers.DataReader>("vista/jc/2/contract_headers", new CacheWriterObjectConfig{ UploadObject = Config?.ApiConfig?.contract_headers?.Enable ?? false });
                    // The pointer says `contract_cls_batches`, while the reader namespace is
                    // `contract_close_batch` and the flag comes from `ContractCloseBatch`. All
                    // three must stay paired as written.
                    RegisterDataReader<contract_close_batch.DataReader>("vista/jc/2/contract_cls_batches", new CacheWriterObjectConfig{ UploadObject = Config?.ApiConfig?.ContractCloseBatch?.Enable ?? false });
                    RegisterDataReader<cost_adj_bat_entries.DataReader>("vista/jc/2/cost_adj_bat_entries", new CacheWriterObjectConfig{ UploadObject = Config?.ApiConfig?.cost_adj_bat_entries?.Enable ?? false });
                    RegisterDataReader<cost_adj_batches.DataReader>("vista/jc/2/cost_adj_batches", new CacheWriterObjectConfig{ UploadObject = Config?.ApiConfig?.cost_adj_batches?.Enable ?? false });
                    RegisterDataReader<cost_types.DataReader>("vista/jc/2/cost_types", new CacheWriterObjectConfig{ UploadObject = Config?.ApiConfig?.cost_types?.Enable ?? false });
                    RegisterDataReader<departments.DataReader>("vista/jc/2/departments", new CacheWriterObjectConfig{ UploadObject = Config?.ApiConfig?.departments?.Enable ?? false });
                    RegisterDataReader<fixed_rate_templates.DataReader>("vista/jc/2/fixed_rate_templates", new CacheWriterObjectConfig{ UploadObject = Config?.ApiConfig?.fixed_rate_templates?.Enable ?? false });
                    RegisterDataReader<insurance_templates.DataReader>("vista/jc/2/insurance_templates", new CacheWriterObjectConfig{ UploadObject = Config?.ApiConfig?.insurance_templates?.Enable ?? false });
                    // The flag comes from `JobPhases`, not `job_phases`. A renamed config property
                    // would silently turn this reader off through the `?? false` fallback.
                    RegisterDataReader<job_phases.DataReader>("vista/jc/2/job_phases", new CacheWriterObjectConfig{ UploadObject = Config?.ApiConfig?.JobPhases?.Enable ?? false });
                    RegisterDataReader<jobs.DataReader>("vista/jc/2/jobs", new CacheWriterObjectConfig{ UploadObject = Config?.ApiConfig?.jobs?.Enable ?? false });
                    RegisterDataReader<liability_templates.DataReader>("vista/jc/2/liability_templates", new CacheWriterObjectConfig{ UploadObject = Config?.ApiConfig?.liability_templates?.Enable ?? false });
                    RegisterDataReader<mat_use_bat_entries.DataReader>("vista/jc/2/mat_use_bat_entries", new CacheWriterObjectConfig{ UploadObject = Config?.ApiConfig?.mat_use_bat_entries?.Enable ?? false });
                    RegisterDataReader<mat_use_batches.DataReader>("vista/jc/2/mat_use_batches", new CacheWriterObjectConfig{ UploadObject = Config?.ApiConfig?.mat_use_batches?.Enable ?? false });
                    RegisterDataReader<metric_conversions.DataReader>("vista/jc/2/metric_conversions", new CacheWriterObjectConfig{ UploadObject = Config?.ApiConfig?.metric_conversions?.Enable ?? false });
                    RegisterDataReader<original_estimates.DataReader>("vista/jc/2/original_estimates", new CacheWriterObjectConfig{ UploadObject = Config?.ApiConfig?.original_estimates?.Enable ?? false });
                    RegisterDataReader<phases.DataReader>("vista/jc/2/phases", new CacheWriterObjectConfig{ UploadObject = Config?.ApiConfig?.phases?.Enable ?? false });
                    RegisterDataReader<project_managers.DataReader>("vista/jc/2/project_managers", new CacheWriterObjectConfig{ UploadObject = Config?.ApiConfig?.project_managers?.Enable ?? false });
                    // The registration order is the order of these calls. The list has no grouping
                    // by parent and child objects, such as batches before their entries.
                    RegisterDataReader<std_item_codes.DataReader>("vista/jc/2/std_item_codes", new CacheWriterObjectConfig{ UploadObject = Config?.ApiConfig?.std_item_codes?.Enable ?? false });
                    // Cost detail uses its own config type with two extra filters. A missing
                    // section gives an empty MthFilter string and a null LookbackPeriodFilter
                    // rather than a default period. default(LookbackPeriod?) makes both sides of ??
                    // the same nullable type.
                    RegisterDataReader<cost_detail.DataReader>("vista/jc/2/cost_detail", new cost_detail.DataReaderConfig{ UploadObject = Config?.ApiConfig?.cost_detail?.Enable ?? false, MthFilter = Config?.ApiConfig?.cost_detail?.MthFilter ?? "", LookbackPeriodFilter = ((Config?.ApiConfig?.cost_detail?.LookbackPeriodFilter) ?? default(LookbackPeriod?))});
                    // This mirrors cost detail but builds `cost_detail_period.DataReaderConfig`, a
                    // separate type. Both read `LookbackPeriodFilter` from their own section, so
                    // the two can be set independently.
                    RegisterDataReader<cost_detail_period.DataReader>("vista/jc/2/cost_detail_period", new cost_detail_period.DataReaderConfig{ UploadObject = Config?.ApiConfig?.cost_detail_period?.Enable ?? false, MthFilter = Config?.ApiConfig?.cost_detail_period?.MthFilter ?? "", LookbackPeriodFilter = ((Config?.ApiConfig?.cost_detail_period?.LookbackPeriodFilter) ?? default(LookbackPeriod?))});
                    // Batch and entry readers are registered as separate objects, each with its
                    // own `Enable` flag. Enabling entries does not enable their batches.
                    RegisterDataReader<progress_batches.DataReader>("vista/jc/2/progress_batches", new CacheWriterObjectConfig{ UploadObject = Config?.ApiConfig?.progress_batches?.Enable ?? false });
                    RegisterDataReader<progress_bat_entries.DataReader>("vista/jc/2/progress_bat_entries", new CacheWriterObjectConfig{ UploadObject = Config?.ApiConfig?.progress_bat_entries?.Enable ?? false });
                    RegisterDataReader<proj_bat_entries.DataReader>("vista/jc/2/proj_bat_entries", new CacheWriterObjectConfig{ UploadObject = Config?.ApiConfig?.proj_bat_entries?.Enable ?? false });
                    RegisterDataReader<proj_batches.DataReader>("vista/jc/2/proj_batches", new CacheWriterObjectConfig{ UploadObject = Config?.ApiConfig?.proj_batches?.Enable ?? false });
                    // Unlike the others, this reader class is not named `DataReader`. Its flag
                    // comes from `contract_close_batch_entries`, while the pointer says
                    // `contract_cls_entries`.
                    RegisterDataReader<contract_cls_entries.ContractCloseBatchEntriesDataReader>("vista/jc/2/contract_cls_entries", new CacheWriterObjectConfig{ UploadObject = Config?.ApiConfig?.contract_close_batch_entries?.Enable ?? false });
                    // This is the last registration. A new object needs a reader type, a pointer
                    // string and a config section with `Enable`, added in the same form.
                    RegisterDataReader<projection_notes.DataReader>("vista/jc/2/projection_notes", new CacheWriterObjectConfig{ UploadObject = Config?.ApiConfig?.projection_notes?.Enable ?? false });
				}
                /// <summary>
                /// The pointer is passed through unchanged, and the provider alone decides which
                /// detector answers for it. This class keeps no detector state of its own.
                /// </summary>
                protected override IObjectChangeDetector GetChangeDetector(string dataObjectPointer) => _dataObjectChangeDetectorProvider.ProvideChangeDetector(dataObjectPointer);
	}
}
