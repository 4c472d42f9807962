/*
 * Identifies a data object action by partner system code, interface code, interface version, data
 * object code and action code. It is built either from the separate parts or from a
 * slash-separated string, and ToString writes the parts back in that same slash-separated order.
 */
using System;

namespace PriviNia.Core.SystemInterface
{
    [Obsolete("Use Velrilin.Core.ActionPath instead.")]
    public class SystemInterfaceDataObjectActionEndpoint
    {
        private const string ValueCantBeNull = "Value cannot be null or whitespace.";

        /// <summary>
        /// Only the three string codes are checked for null or whitespace; interfaceVersion and
        /// actionCode are stored as given.
        /// </summary>
        public SystemInterfaceDataObjectActionEndpoint(string partnerSystemCode, string interfaceCode, int interfaceVersion, string dataObjectCode, string actionCode)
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

        public SystemInterfaceDataObjectActionEndpoint(string dataObjectActionIdentifier)
        {
            if (string.IsNullOrWhiteSpace(dataObjectActionIdentifier))
            {
                throw new ArgumentException(ValueCantBeNull, nameof(dataObjectActionIdentifier));
            }

            // Splitting on '/' must give exactly five segments. For example, "ps/si/3/obj/act"
            // yields partner "ps", interface "si", version 3, data object "obj" and action "act",
            // while any extra or missing slash throws.
            var dataObjectActionIdentifierParts = dataObjectActionIdentifier.Split('/');
 
            if (dataObjectActionIdentifierParts.Length != 5)
            {
                throw new ArgumentException("Data Object Action identifier must be in the following format: partnerSystemCode/systemInterfaceCode/systemInterfaceVersion/dataObjectCode/actionCode", nameof(dataObjectActionIdentifier));
            }

            // The third segment must parse as an integer, so "ps/si/v3/obj/act" is rejected
            // because "v3" is not a number.
            if (!int.TryParse(dataObjectActionIdentifierParts[2], out var systemInterfaceVersion))
            {
                throw new ArgumentException("Data Object Action identifier must be in the following format: partnerSystemCode/systemInterfaceCode/systemInterfaceVersion/dataObjectCode/actionCode. The version specified must be an integer.");
            }

            PartnerSystemCode = dataObjectActionIdentifierParts[0];
            SystemInterfaceCode = dataObjectActionIdentifierParts[1];
            SystemInterfaceVersion = systemInterfaceVersion;
            DataObjectCode = dataObjectActionIdentifierParts[3];
            ActionCode = dataObjectActionIdentifierParts[4];
        }

        public string PartnerSystemCode { get; }
        public string SystemInterfaceCode { get; }
        public int SystemInterfaceVersion { get; }
        public string DataObjectCode { get; }
        public string ActionCode { get; }

        /// <summary>
        /// Produces the same five-part format that the string constructor parses.
        /// </summary>
        public override string ToString()
        {
            return $"{PartnerSystemCode}/{SystemInterfaceCode}/{SystemInterfaceVersion}/{DataObjectCode}/{ActionCode}";
        }
    }
}
