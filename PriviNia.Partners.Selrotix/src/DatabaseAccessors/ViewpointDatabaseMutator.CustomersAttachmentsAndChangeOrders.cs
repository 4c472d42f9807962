/*
 * Builds lookup tables that pair a name with a function computing that name's value from a
 * customer, an attachment or a pending change order, ready to be read when rows are written. Each
 * table is rebuilt on every call and holds no state of its own. None of its functions runs until a
 * caller invokes it with an entity. Fixed values sit beside mapped ones, and most text values are
 * cut to a maximum length first.
 */
using GnetLogger;
using PriviNia.Core.ApiClient;
using PriviNia.Core.Extensions;
using PriviNia.Partners.Selrotix.Models;
using Polly;
using Polly.Retry;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace PriviNia.Partners.Selrotix.DatabaseAccessors
{
    public partial class ViewpointDatabaseMutator
    {
        /// <summary>
        /// Passes the transaction into the Customer entry's function, so the next number for the
        /// group is fetched inside that transaction, and again on every call of that function.
        /// </summary>
        private Dictionary<string, Func<Customer, object>> GetCustomerParametersForInsert(SqlTransaction transaction)
        {
            // Each address field falls back to billing separately: a customer with shipping
            // Address1 set but shipping Address2 null gets shipping Address1 with billing
            // Address2. SortName takes the first 15 characters of the name and upper-cases them,
            // so "Acme Construction Co" becomes "ACME CONSTRUCTI".
            return new Dictionary<string, Func<Customer, object>>
            {
                { "CustGroup", c => c.Group },
                { "Customer", c => GetNextCustomerNumberForGroup(c.Group, transaction)},
                { nameof(Customer.Name), c => c.Name.Truncate(60) },
                { "SortName", c => c.Name.Truncate(15).ToUpper() },
                { "TempYN", c => "N" },
                { nameof(Customer.Status), c => "A" },

                //static values for our promisis - #hardcodedhacktastic
                { "SelPurge", c => "N" },
                { "StmntPrint", c => "N" },
                { "StmtType", c => "O" },
                { "FCType", c => "N" },

                { "Contact", c => c.ContactName.Truncate(30) },
                { "Address", c => (c.ShippingAddress_Address1 ?? c.BillingAddress_Address1).Truncate(60) },
                { "Address2", c => (c.ShippingAddress_Address2 ?? c.BillingAddress_Address2).Truncate(60) },
                { "City", c => (c.ShippingAddress_City ?? c.BillingAddress_City).Truncate(30) },
                { "State", c => (c.ShippingAddress_State ?? c.BillingAddress_State).Truncate(4) },
                { "Zip", c => (c.ShippingAddress_ZipCode ?? c.BillingAddress_ZipCode).Truncate(12) },
                { "Country", c => (c.ShippingAddress_Country ?? c.BillingAddress_Country).Truncate(2) },

                { "BillAddress", c => c.BillingAddress_Address1.Truncate(60) },
                { "BillAddress2", c => c.BillingAddress_Address2.Truncate(60) },
                { "BillCity", c => c.BillingAddress_City.Truncate(30) },
                { "BillState", c => c.BillingAddress_State.Truncate(4) },
                { "BillZip", c => c.BillingAddress_ZipCode.Truncate(12) },
                { "BillCountry", c => c.BillingAddress_Country.Truncate(2) },
            };
        }

        /// <summary>
        /// Takes no transaction because no entry here needs a new customer number.
        /// </summary>
        private Dictionary<string, Func<Customer, object>> GetCustomerParametersForUpdate()
        {
            // Carries only name, contact and address entries, with the same truncation and
            // per-field shipping-to-billing fallback as the insert map; group, number, status and
            // the fixed flags are left out.
            return new Dictionary<string, Func<Customer, object>>
            {
                { nameof(Customer.Name), c => c.Name.Truncate(60) },
                { "SortName", c => c.Name.Truncate(15).ToUpper() },

                { "Contact", c => c.ContactName.Truncate(30) },
                { "Address", c => (c.ShippingAddress_Address1 ?? c.BillingAddress_Address1).Truncate(60) },
                { "Address2", c => (c.ShippingAddress_Address2 ?? c.BillingAddress_Address2).Truncate(60) },
                { "City", c => (c.ShippingAddress_City ?? c.BillingAddress_City).Truncate(30) },
                { "State", c => (c.ShippingAddress_State ?? c.BillingAddress_State).Truncate(4) },
                { "Zip", c => (c.ShippingAddress_ZipCode ?? c.BillingAddress_ZipCode).Truncate(12) },
                { "Country", c => (c.ShippingAddress_Country ?? c.BillingAddress_Country).Truncate(2) },

                { "BillAddress", c => c.BillingAddress_Address1.Truncate(60) },
                { "BillAddress2", c => c.BillingAddress_Address2.Truncate(60) },
                { "BillCity", c => c.BillingAddress_City.Truncate(30) },
                { "BillState", c => c.BillingAddress_State.Truncate(4) },
                { "BillZip", c => c.BillingAddress_ZipCode.Truncate(12) },
                { "BillCountry", c => c.BillingAddress_Country.Truncate(2) },
            };
        }

        /// <summary>
        /// Builds the attachment map; the two boolean flags become 'Y' or 'N' characters and
        /// CurrentState is always 'A'.
        /// </summary>
        private Dictionary<string, Func<HQAttachment, object>> GetHqAttachmentForInsert()
        {
            // AddDate ignores the attachment's own value and is today's date formatted with the
            // current culture's short date pattern, taken when the function runs.
            return new Dictionary<string, Func<HQAttachment, object>>
            {
                { "HQCo", att=> att.Company },

                { nameof(HQAttachment.FormName), att=> att.FormName },
                { nameof(HQAttachment.KeyField), att=> att.KeyField },
                { nameof(HQAttachment.Description), att=> att.Description },
                { nameof(HQAttachment.AddedBy), att=> att.AddedBy },
                { nameof(HQAttachment.AddDate), att=> DateTime.Today.ToShortDateString() },
                { nameof(HQAttachment.DocName), att=> att.DocName },
                { nameof(HQAttachment.TableName), att=> att.TableName },
                { nameof(HQAttachment.OrigFileName), att=> att.OrigFileName },
                { nameof(HQAttachment.DocAttchYN), att=> att.DocAttchYN ? 'Y' : 'N' },
                { nameof(HQAttachment.CurrentState), att=> 'A' },
                { nameof(HQAttachment.IsEmail), att=> att.IsEmail ? 'Y' : 'N' },
            };
        }

        /// <summary>
        /// Project, company and contract come from the change order's Job, so a change order with a
        /// null Job throws when those functions are invoked.
        /// </summary>
        private Dictionary<string, Func<PendingChangeOrder, object>> GetPendingChangeOrderParametersForInsert()
        {
            // IntExt, Priority, BudgetType, SubType, ContractType, POType and PricingMethod are
            // fixed for every change order; Priority is an integer while the other fixed values
            // are strings.
            return new Dictionary<string, Func<PendingChangeOrder, object>>
            {
                { "PMCo", c=> c.Job.Company },
                { "Project", c=> c.Job.JobCode },
                { nameof(PendingChangeOrder.PCOType), c=> c.PCOType },
                { nameof(PendingChangeOrder.PCO), c=> c.PCO },
                { nameof(PendingChangeOrder.Description), c=> c.Description },
                { nameof(PendingChangeOrder.Issue), c=> c.Issue },
                { "Contract", c=> c.Job.ContractCode },
                { nameof(PendingChangeOrder.PendingStatus), c=> c.PendingStatus },
                { nameof(PendingChangeOrder.ApprovalDate), c=> c.ApprovalDate },
                { nameof(PendingChangeOrder.Notes), c=> c.Notes },
                { "IntExt", c=> "E" },
                { nameof(PendingChangeOrder.ROMAmount), c=> c.ROMAmount },
                { "Priority", c=> 3 },
                { nameof(PendingChangeOrder.ReasonCode), c=> c.ReasonCode },
                { "BudgetType", c=> "N" },
                { "SubType", c=> "N" },
                { "ContractType", c=> "N" },
                { nameof(PendingChangeOrder.Status), c=> c.Status },
                { "POType", c=> "N" },
                { nameof(PendingChangeOrder.VendorGroup), c=> c.VendorGroup },
                { "PricingMethod", c=> "L" },
            };
        }

    }
}
