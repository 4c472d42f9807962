/*
 * Sends key records to an HTTP API with retries, and wraps a main writer and a backup writer so
 * that a failed write falls over to the backup. KeyManager tries MainKeyWriter first and, on any
 * exception, logs it and repeats the same call on BackupKeyWriter. Only a failure of the backup
 * reaches the caller. All reads go to BackupKeyReader. HttpKeyWriter posts to the organization's
 * Selrotix SetKey and SetKeys endpoints through a retry policy built once per instance.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity.Core.Objects;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Dapper;
using EntityFramework.Metadata;
using EntityFramework.Metadata.Extensions;
using GnetLogger;
using PriviNia.Core.ApiClient;
using PriviNia.Core.Extensions;
using PriviNia.Core.ServiceDatabase;
using Polly;

namespace PriviNia.Partners.Selrotix.Keys
{
	public class KeyInfo
	{
		public long KeyId { get; set; }
		public string Type { get; set; }
		public int ServiceDbId { get; set; }
	}
	
	public class HttpKeyWriter : IKeyWriter
	{
		private readonly Polly.Retry.AsyncRetryPolicy _policy;

		public IPriviNiaApiCommunicator Communicator { get; }
		public PriviNia.Core.ApiSystemModels.Organization Organization { get; }
		
		public HttpKeyWriter(IPriviNiaApiCommunicator communicator, PriviNia.Core.ApiSystemModels.Organization organization)
		{
			Communicator = communicator ?? throw new ArgumentNullException(nameof(communicator));
			Organization = organization ?? throw new ArgumentNullException(nameof(organization));

			// Retries only server errors (status 500 and above), request timeouts (408) and
			// transport failures. Two retries wait 2^attempt seconds, so 2 s and then 4 s, for at
			// most three attempts. Any other status fails at once.
			_policy = Policy
				.Handle<HttpResponseException>(exception => (int)exception.Response.StatusCode >= 500 || exception.Response.StatusCode == HttpStatusCode.RequestTimeout)
				.Or<HttpRequestException>()
				.WaitAndRetryAsync(2, retryAttempt => TimeSpan.FromSeconds(Math.Pow(2,retryAttempt)));
		}

		/// <summary>
		/// ObjectContext.GetObjectType maps an Entity Framework proxy type to its entity type, so
		/// the posted name is the entity's name. The lambda builds the request again on each
		/// attempt.
		/// </summary>
		public Task WriteKey(Type viewpointType, int serviceDbId, long keyId, string jobId)
		{
			return _policy.ExecuteAsync(() =>
				Communicator.PostAsync($"api/Organization/{Organization.Id}/Partners/Selrotix/SetKey", new ViewpointObjectProcessor.SetKeyParameters
				{
					KeyId = keyId,
					ServiceDbId = serviceDbId,
					EntityTypeName = ObjectContext.GetObjectType(viewpointType).Name,
					JobId = jobId
				})
			);
		}

		/// <summary>
		/// All service database to key pairs go in one request, so one failure retries or fails the
		/// whole set.
		/// </summary>
		public Task WriteKeys(Type viewpointType, Dictionary<int, long> serviceDbIdKeyIdPairs, string jobId)
		{
			return _policy.ExecuteAsync(() =>
				Communicator.PostAsync($"api/Organization/{Organization.Id}/Partners/Selrotix/SetKeys", new ViewpointObjectProcessor.MultipleSetKeyParameters
				{
					EntityTypeName = ObjectContext.GetObjectType(viewpointType).Name,
					ServiceDatabaseKeyIdPairs = serviceDbIdKeyIdPairs,
					JobId = jobId
				})
			);
		}
	}

	public class KeyManager : IKeyWriter, IKeyReader
	{
		public ILogger Logger { get; }
		public IKeyWriter MainKeyWriter { get; }
		public IKeyWriter BackupKeyWriter { get; }
		public IKeyReader BackupKeyReader { get; }

		public KeyManager(ILogger logger, IKeyWriter mainKeyWriter, IKeyWriter backupKeyWriter, IKeyReader backupKeyReader)
		{
			Logger = logger;
			MainKeyWriter = mainKeyWriter;
			BackupKeyWriter = backupKeyWriter;
			BackupKeyReader = backupKeyReader;
		}

		/// <summary>
		/// Makes its own logger, named for this type.
		/// </summary>
		public KeyManager(IKeyWriter mainKeyWriter, IKeyWriter backupKeyWriter, IKeyReader backupKeyReader)
		{
			Logger = new Logger(GetType());
			MainKeyWriter = mainKeyWriter;
			BackupKeyWriter = backupKeyWriter;
			BackupKeyReader = backupKeyReader;
		}

		/// <summary>
		/// When the main writer fails but the backup succeeds, the call completes normally and only
		/// the log shows the first error.
		/// </summary>
		public async Task WriteKey(Type viewpointType, int serviceDbId, long keyId, string jobId)
		{
			string typeName = ObjectContext.GetObjectType(viewpointType).Name;

			try
			{
				await MainKeyWriter.WriteKey(viewpointType, serviceDbId, keyId, jobId);
			}
			catch (Exception e)
			{
				Logger.Error($"An error occurred when trying to write key ID {keyId} for object {typeName}, service database {serviceDbId}", e);

				try
				{
					await BackupKeyWriter.WriteKey(viewpointType, serviceDbId, keyId, jobId);
				}
				catch (Exception b)
				{
					Logger.Error($"An error occurred when trying to write key ID {keyId} for object {typeName}, service database {serviceDbId} using the backup key writer.", b);
					// Rethrows the backup writer's exception. The main writer's exception is only
					// logged.
					throw;
				}
			}
		}

		public async Task WriteKeys(Type viewpointType, Dictionary<int, long> serviceDbIdKeyIdPairs, string jobId)
		{
			string typeName = ObjectContext.GetObjectType(viewpointType).Name;
			try
			{
				await MainKeyWriter.WriteKeys(viewpointType, serviceDbIdKeyIdPairs, jobId);
			}
			catch (Exception e)
			{
				Logger.Error($"An error occurred when trying to write key IDs for object {typeName}", e);

				try
				{
					await BackupKeyWriter.WriteKeys(viewpointType, serviceDbIdKeyIdPairs, jobId);
				}
				catch (Exception b)
				{
					Logger.Error($"An error occurred when trying to write key ID for object {typeName} using the backup key writer.", b);
					throw;
				}
			}
		}

		/// <summary>
		/// Reads skip the main writer entirely and depend only on the backup reader.
		/// </summary>
		public Task<KeyInfo[]> ReadKeys()
		{
			return BackupKeyReader.ReadKeys();
		}

		public Task<long?> FindKey(Type viewpointType, int serviceDbId)
		{
			return BackupKeyReader.FindKey(viewpointType, serviceDbId);
		}
	}
}
