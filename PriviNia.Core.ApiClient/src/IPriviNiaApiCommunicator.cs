/*
 * Declares the contract callers use to talk to the PriviNia API. It covers credential reset and
 * tokens, invoices, time entries and trackings, file uploads and downloads, notifications and
 * email, service runner jobs and events. It ends with generic GET, POST and PUT helpers. Several
 * operations exist in both synchronous and Task-returning forms.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Net.Http;
using PriviNia.Core.ConformedDbModels;
using ApiSystemModels = PriviNia.Core.ApiSystemModels;
using PriviNia.Core.ApiClient.Models;
using PriviNia.Core.ApiClient.Config_Models;
using PriviNia.Core.Plugins.EventProcessor;

namespace PriviNia.Core.ApiClient
{
    public interface IPriviNiaApiCommunicator
    {
        /// <summary>
        /// Takes the same three values that ApiCredentialsConfig exposes as Username, Password and
        /// RootUrl.
        /// </summary>
        void ResetApiCredentials(string userName, string password, string rootUrl);
        string GetToken();
        /// <summary>
        /// Calls to this member raise a compiler warning; the async replacement returns IEnumerable
        /// rather than IList.
        /// </summary>
        [Obsolete("Use GetArInvoicesAsync instead")]
        IList<ArInvoice> GetArInvoices(int serviceID);
        [Obsolete("Use GetApInvoicesAsync instead")]
        IList<ApInvoice> GetApInvoices(int serviceID);
        Task<IEnumerable<ArInvoice>> GetArInvoicesAsync(int forServiceId);
        /// <summary>
        /// isVirtual defaults to null, so callers may omit it entirely.
        /// </summary>
        Task<IEnumerable<ApInvoice>> GetApInvoicesAsync(int forServiceId, bool? isVirtual = null);
        Task<IEnumerable<TimeEntry>> GetTimeEntriesAsync(int? serviceId = null);
        byte[] GetReportInvoice(int invoiceID, string reportPath, string recordType);
        /// <summary>
        /// recordType defaults to null when left out.
        /// </summary>
        IList<Tracking> GetFailedTrackings(int serviceId, string recordType = null);
        void UploadTracking(Tracking trackingObj);
        System.Threading.Tasks.Task UploadTrackingAsync(Tracking tracking);
        IList<ApiSystemModels.Service> GetServices();
        /// <summary>
        /// Neither type argument can be inferred from the int id, so callers must supply both
        /// explicitly. TConformedType must derive from ConformedBase, and TRecordType must be a
        /// reference type.
        /// </summary>
        Task<TRecordType> GetServiceDatabaseRecord<TConformedType, TRecordType>(int id) where TConformedType : ConformedBase where TRecordType : class;
        Task<IList<ServiceConfigurationModel>> GetServiceConfigurationsAsync();
        Task<ApiSystemModels.SystemConfiguration> GetSystemConfigurationAsync(string orgName, int systemId);
        Task<List<ApiSystemModels.IntegrationSubscription>> GetIntegrationSubscriptionAsync(int organizationId);
        Task<HttpResponseMessage> UploadFilesAsync(IEnumerable<KeyValuePair<string, byte[]>> files, string endPointToPostTo, int serviceId);
        /// <summary>
        /// Same as the overload above but with an extra organizationId argument.
        /// </summary>
        Task<HttpResponseMessage> UploadFilesAsync(IEnumerable<KeyValuePair<string, byte[]>> files, string endPointToPostTo, int serviceId, int organizationId);
        /// <summary>
        /// httpMethod defaults to null because an HttpMethod instance cannot be a compile-time
        /// default value.
        /// </summary>
        void UploadStaticObject(object objToPost, string endPointToPostTo, bool realTime = false, HttpMethod httpMethod = null);
        Task<HttpResponseMessage> SendNotificationAsync(ApiSystemModels.Notification notification);
        void SendNotification(ApiSystemModels.Notification notification);
        /// <summary>
        /// The default CancellationToken is equivalent to CancellationToken.None, which never
        /// signals cancellation.
        /// </summary>
        Task<HttpResponseMessage> SendEmailAsync(SendEmailRequest emailRequest, System.Threading.CancellationToken cancellationToken = new System.Threading.CancellationToken());
        Task<byte[]> GetUploadedFileBytesByIdAsync(int uploadedFileId);
        /// <summary>
        /// Each result pairs an Id with a Stream in a named tuple.
        /// </summary>
        Task<IEnumerable<(int Id, System.IO.Stream Stream)>> GetManyUploadedFileStreamsByIdsAsync(int[] uploadedFileIds);
        Task<Guid> QueueServiceRunnerJobAsync(int serviceConfigurationId, Guid? jobId = null, Guid? serviceSequenceJobLogId = null);
        /// <summary>
        /// Has the same parameters and Guid result as QueueServiceRunnerJobAsync.
        /// </summary>
        Task<Guid> SignalServiceRunnerJobStartedAsync(int serviceConfigurationId, Guid? jobId = null, Guid? serviceSequenceJobLogId = null);
        Task<IEnumerable<ApiSystemModels.ServiceRunnerJobLog>> GetQueuedJobsForOrganizationAsync(string organizationName);
        Task<ApiSystemModels.ServiceRunnerJobLog> GetQueuedJobByJobId(Guid jobId);
        /// <summary>
        /// Same lookup as GetQueuedJobByJobId, but the result comes inside a WrappedHttpResponse.
        /// </summary>
        Task<WrappedHttpResponse<ApiSystemModels.ServiceRunnerJobLog>> GetWrappedQueuedJobByJobId(Guid jobId);
        Task SignalJobStatusChangedAsync(Guid jobId, ApiSystemModels.JobStatus jobStatus);
        Task StartCoordinatorServiceSaga(Guid coordinatorServiceJobId, IEnumerable<int> serviceConfigurationIds, Guid? scheduleJobId = null, int? scheduleId = null);
        Task TriggerServiceRunByServiceConfiguration(int serviceConfigurationId, Guid? jobId = null, Guid? coordinatorServiceJobId = null);
        Task<Guid> QueueEventAsync(int organizationId, string eventName, object parameters);
        Task ChangeEventLogStatusAsync(Guid eventJobId, string partnerName, EventExecutor eventExecutor, ApiSystemModels.JobStatus jobStatus);
        Task<IEnumerable<EventModel>> GetQueuedEventsAsync(string organizationName, string partnerName, EventExecutor eventExecutor);
        /// <summary>
        /// T must implement IConformedObject; both the service id and the query parameters are
        /// optional.
        /// </summary>
        Task<IList<T>> GetConformedObjectsAsync<T>(int? forServiceId = null, IDictionary<string, object> queryParameters = null) where T : IConformedObject;

        Task<T> GetAsync<T>(string url);
        Task<HttpResponseMessage> GetAsync(string url);
        Task PostAsync(string url, object data);
        Task<T> PostAsync<T>(string url, object data);
        Task PutAsync(string url, object data);
        /// <summary>
        /// The retry variants share their parameters with PutAsync and PostAsync.
        /// </summary>
        Task PutWithRetryAsync(string url, object data);
        Task PostWithRetryAsync(string url, object data);
        Task<T> PostWithRetryAsync<T>(string url, object data);

        /// <summary>
        /// Each side is given as a primary key together with its Type.
        /// </summary>
        Task CreateSystemKey(int sourcePrimaryKey, Type sourceType, int conformedPrimaryKey, Type conformedType);
    }
}
