/*
 * Maps a client name string to an API client object fetched from the dependency-injection
 * container, and has a separate getter for the OAuth client. Nothing is cached here, so each call
 * asks the container again, and the container's registrations decide each client's lifetime. Names
 * are matched by an exact switch, and an unknown name throws instead of returning null.
 */
using Velrilin.Attachments.Spectrum.Api.Handlers;
using Microsoft.Extensions.DependencyInjection;
using System;
using Velrilin.Attachments.Spectrum.Api.AR.V1.Contracts;
using Velrilin.Attachments.Spectrum.Api.AR.V1.Invoices;
using Velrilin.Attachments.Spectrum.Api.Authentication;
using Velrilin.Attachments.Spectrum.Api.PO.V1.PurchaseOrder;
using Velrilin.Attachments.Spectrum.Api.PR.V1.Employees;
using Velrilin.Attachments.Spectrum.Api.PR.V1.PreTimeCards;
using Velrilin.Attachments.Spectrum.Api.PR.V1.Supervisors;
using Velrilin.Attachments.Spectrum.Api.PR.V1.Unions;

namespace Velrilin.Attachments.Spectrum.Api
{
    public class ApiClientResolver : IApiClientResolver
    {
        private readonly IServiceProvider _serviceProvider;

        public ApiClientResolver(IServiceProvider serviceProvider)
        {
            _serviceProvider = serviceProvider;
        }

        public OAuthClientSecretApiClient GetOAuthClient()
        {
            return _serviceProvider.GetService<OAuthClientSecretApiClient>();
        }

        /// <summary>
        /// A known name still returns null when its client type is not registered, because
        /// GetService&lt;T&gt; returns null for unregistered types.
        /// </summary>
        public IApiClient GetApiClientByName(string name)
        {
            // The comparison is ordinal and case-sensitive, so the argument must match a label
            // character for character, including any trailing space in that label.
            switch (name)
            {
                case "AR_INVOICE_API ":
                    return _serviceProvider.GetService<InvoiceMultiLineApiClient>();
                case "PO_BATCH_API":
                    return _serviceProvider.GetService<PurchaseOrdersBatchApiClient>();
                case "PO_HEADER_API":
                    return _serviceProvider.GetService<PurchaseOrderHeaderApiClient>();
                case "AP_INVOICE_API ":
                    // This is fully qualified because the imported AR invoice namespace also has
                    // an InvoiceMultiLineApiClient, and the short name would resolve to the AR
                    // type.
                    return _serviceProvider.GetService<Velrilin.Attachments.Spectrum.Api.AP.V1.Invoices.InvoiceMultiLineApiClient>();
                case "PR_PRETIME_CARDS_API ":
                    return _serviceProvider.GetService<PreTimeCardsApiClient>();
                case "TOKEN_API ":
                    return _serviceProvider.GetService<TokenApiClient>();
                case "ROTATE_SECRET_API ":
                    return _serviceProvider.GetService<RotateSecretApiClient>();
                case "SAVE_CONFIGURATION_API ":
                    return _serviceProvider.GetService<SystemConfigurationApiClient>();
                case "PR_EMPLOYEE_API ":
                    return _serviceProvider.GetService<EmployeesReqApiClient>();
                case "PR_UNIONS_API ":
                    return _serviceProvider.GetService<UnionsApiClient>();
                case "PR_SUPERVISOR_MC ":
                    return _serviceProvider.GetService<SupervisorsApiClient>();
                case "AR_CONTRACT_API ":
                    return _serviceProvider.GetService<ScheduleOfValuesApiClient>();
                case "IC_INVENTORY_API ":
                    return _serviceProvider.GetService<Velrilin.Attachments.Spectrum.Api.IC.Inventory.InventoryApiClient>();
                // A null name also ends up here.
                default:
                    //Should not happen. If happens, this is just a development time issue.
                    throw new ArgumentOutOfRangeException($"Cannot find any API client referred as: {name}");
            }
        }
    }
}
