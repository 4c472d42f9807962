using System;

namespace Velrilin.Core.InterfaceSystem
{
    /// <summary>
    ///     Value-object representing a route path/URI to an Data Object action.
    /// </summary>
    public class ActionPath
    {
        private const string ValueCantBeNull = "Value cannot be null or whitespace.";

        /// <summary>
        /// actionCode is not validated, so an instance built with this constructor may have a null
        /// or blank ActionCode, and ToString then ends with a trailing slash.
        /// </summary>
        public ActionPath(string partnerSystemCode, string interfaceCode, int interfaceVersion, string dataObjectCode, string actionCode)
        {
            if (string.IsNullOrWhiteSpace(partnerSystemCode))
            {
                throw new ArgumentException(ValueCantBeNull, nameof(partnerSystemCode));
            }

            if (string.IsNullOrWhiteSpace(interfaceCode))
            {
                throw new ArgumentException(ValueCantBeNull, nameof(interfaceCode));
            }

            if (string.IsNullOrWhiteSpace(dataObjectCode))
            {
                throw new ArgumentException(ValueCantBeNull, nameof(dataObjectCode));
            }

            PartnerSystemCode = partnerSystemCode;
            SystemInterfaceCode = interfaceCode;
            SystemInterfaceVersion = interfaceVersion;
            DataObjectCode = dataObjectCode;
            ActionCode = actionCode;
        }

        public ActionPath(string dataObjectActionIdentifier)
        {
            if (string.IsNullOrWhiteSpace(dataObjectActionIdentifier))
            {
                throw new ArgumentException(ValueCantBeNull, nameof(dataObjectActionIdentifier));
            }

            // Codes must not contain '/', because any extra slash changes the segment count and
            // the input is rejected; for example "acme/crm/2/contact/create" splits into exactly
            // five parts.
            var parts = dataObjectActionIdentifier.Split('/');
            // Empty segments pass this check, so "a//1/b/c" is accepted with a blank interface
            // code even though the other constructor would reject it.
            if (parts.Length != 5)
            {
                throw new ArgumentException("Data Object Action identifier must be in the following format: partnerSystemCode/systemInterfaceCode/systemInterfaceVersion/dataObjectCode/actionCode", nameof(dataObjectActionIdentifier));
            }

            // The version is parsed with the current culture's integer rules, so "2" becomes 2 and
            // "v2" throws.
            if (!int.TryParse(parts[2], out var version))
            {
                throw new ArgumentException("Data Object Action identifier must be in the following format: partnerSystemCode/systemInterfaceCode/systemInterfaceVersion/dataObjectCode/actionCode. The version specified must be an integer.");
            }

            PartnerSystemCode = parts[0];
            SystemInterfaceCode = parts[1];
            SystemInterfaceVersion = version;
            DataObjectCode = parts[3];
            ActionCode = parts[4];
        }

        /// <summary>
        ///     The code of the partner system that the Data Object Action belongs to.
        /// </summary>
        public string PartnerSystemCode { get; }

        /// <summary>
        ///     The code of the System Interface the Data Object Action belongs to.
        /// </summary>
        public string SystemInterfaceCode { get; }

        /// <summary>
        ///     The version of the interface the action belongs to.
        /// </summary>
        public int SystemInterfaceVersion { get; }

        /// <summary>
        ///     The code of the data object the action belongs to.
        /// </summary>
        public string DataObjectCode { get; }

        /// <summary>
        ///     The code of the action, unique within the partner/interfaceCode/interfaceVersion/dataObjectCode scope.
        /// </summary>
        public string ActionCode { get; }

        /// <summary>
        /// The output uses the same five-part form the string constructor parses, so a path built
        /// from valid codes round-trips to an equal set of values.
        /// </summary>
        public override string ToString()
        {
            return $"{PartnerSystemCode}/{SystemInterfaceCode}/{SystemInterfaceVersion}/{DataObjectCode}/{ActionCode}";
        }
    }
}
