/*
 * Holds the license keys, data-connection locations, routing-catalog locations and credentials
 * that the messaging clients read when they build requests. The AP client reads
 * AccountsPayableKey, ApDataConnectionUrl and ApTargetsUrl. The GL client reads GeneralLedgerKey,
 * GlDataConnectionUrl and GlTargetsUrl. Both put User and Password into the security part of every
 * request descriptor.
 */
using System;

namespace PriviNia.Partners.Sage300Cre.XmlMessagingApi
{
    public class ApiConfig
    {
        /// <summary>
        /// Both backing fields start empty. The getters below turn a null assigned through the
        /// setter back into "", so User and Password never read as null when they are copied into a
        /// request's Security element.
        /// </summary>
        private string _user = "";
        private string _password = "";

        public string AddressBookKey { get; set; }
        public string ServiceManagementKey { get; set; }
        public string JobCostTransactionServiceKey { get; set; }
        public string DataConnectionUrl { get; set; }
        public string GeneralLedgerKey { get; set; }
        public string GlDataConnectionUrl { get; set; }
        public string GlTargetsUrl { get; set; }
        public string AccountsPayableKey { get; set; }
        public string AddressBookMessageTargets { get; set; }
        public string ApDataConnectionUrl { get; set; }
        public string ApTargetsUrl { get; set; }

        public string User
        {
            get { return _user ?? ""; }
            set { _user = value; }
        }

        public string Password
        {
            get { return _password ?? ""; }
            set { _password = value; }
        }


        /// <summary>
        /// Builds a multi-line listing with one "Name = value" line per key and URL setting, framed
        /// by blank lines. User, Password and AddressBookMessageTargets are not included. A null
        /// property prints as an empty value, because string.Format renders null arguments as empty
        /// text.
        /// </summary>
        public override string ToString()
        {
            var summary = "";
            summary += Environment.NewLine;
            summary += string.Format("** Settings for {0} **", "ApiConfig") + Environment.NewLine;
            summary += string.Format("AddressBookKey = {0}", this.AddressBookKey) + Environment.NewLine;
            summary += string.Format("ServiceManagementKey = {0}", this.ServiceManagementKey) + Environment.NewLine;
            summary += string.Format("JobCostTransactionServiceKey = {0}", this.JobCostTransactionServiceKey) + Environment.NewLine;
            summary += string.Format("DataConnectionUrl = {0}", this.DataConnectionUrl) + Environment.NewLine;
            summary += string.Format("GeneralLedgerKey = {0}", this.GeneralLedgerKey) + Environment.NewLine;
            summary += string.Format("GlDataConnectionUrl = {0}", this.GlDataConnectionUrl) + Environment.NewLine;
            summary += string.Format("GlTargetsUrl = {0}", this.GlTargetsUrl) + Environment.NewLine;
            summary += string.Format("AccountsPayableKey = {0}", this.AccountsPayableKey) + Environment.NewLine;
            summary += string.Format("ApDataConnectionUrl = {0}", this.ApDataConnectionUrl) + Environment.NewLine;
            summary += string.Format("ApTargetsUrl = {0}", this.ApTargetsUrl) + Environment.NewLine;
            summary += Environment.NewLine;
            return summary;
        }
    }
}
