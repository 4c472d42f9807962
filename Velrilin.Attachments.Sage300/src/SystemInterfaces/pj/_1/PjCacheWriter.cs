/*
 * Runs a cache writer for commitment change orders. The constructor registers one data reader at
 * the change order endpoint, gated by the config's Enable flag, and builds a SQLite change
 * detector keyed on that reader's primary key columns. The base class obtains detectors through
 * GetChangeDetector, which delegates to that detector.
 */
using Velrilin.Attachments.Sage300.ConfigModels;
using Velrilin.Attachments.Sage300.SystemInterfaces.pj._1.commitment_change_orders;
using GnetLogger;
using PriviNia.Core.Plugins.ServiceRunner;
using PriviNia.Core.SystemInterface;
using System.Net.Http;
using System.Threading;

namespace Velrilin.Attachments.Sage300.SystemInterfaces.pj._1;

[ServiceRunner("sage300/pj/1 Cache Writer",
	typeof(PjCacheWriterConfig),
	typeof(Sage300SystemConfig)
)]
public class PjCacheWriter : CacheWriterServiceWithDiffySupportV2<PjCacheWriterConfig, Sage300SystemConfig>
{
	private readonly IDataObjectChangeDetectorProvider _dataObjectChangeDetectorProvider;

	public PjCacheWriter(IServiceJobContext jobContext, IHttpClientFactory httpClientFactory, ILogger logger, CancellationToken cancellationToken) : base(
		jobContext, httpClientFactory, logger, cancellationToken)
	{
		this.RegisterDataReader<CommitmentChangeOrderDataReader>(
			fullyQualifiedDataObjectPath: PjConstants.CommitmentChangeOrder.ObjectCacheEndpoint,
			config: new CacheWriterObjectConfig
			{
				UploadObject = Config?.ApiConfig?.CommitmentChangeOrder.Enable ?? default
			});

		var diffyConfig = new DataObjectSqliteChangeDetectorProviderOptionsV2(this.OrganizationContext);
		// Rows at this endpoint are matched by the reader's primary key columns, under the
		// resolver name natural.
		diffyConfig.ForDataObjectAt(PjConstants.CommitmentChangeOrder.ObjectCacheEndpoint)
			.UseKeyResolver(x => x.KeyResolver("natural", CommitmentChangeOrderDataReader.PRIMARY_KEY_COLUMNS));

		_dataObjectChangeDetectorProvider = new DefaultDataObjectSqliteChangeDetectorProviderV2(diffyConfig);
	}
	protected override ChangeAndDeletionTooling.IObjectChangeDetector GetChangeDetector(string dataObjectPointer)
	{
		// Every path is served by the one provider built in the constructor.
		return _dataObjectChangeDetectorProvider.ProvideChangeDetector(dataObjectPointer);
	}
}
