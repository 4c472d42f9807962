using System;
namespace Velrilin.Core.InterfaceSystem
{
    public class DataObjectPath
    {
        /// <summary>
        /// Only the three codes are checked for null or whitespace. Any int is accepted for the
        /// version, including zero or a negative number.
        /// </summary>
        public DataObjectPath(string partnerSystemCode, string interfaceCode, int interfaceVersion, string dataObjectCode)
        {
            if (string.IsNullOrWhiteSpace(partnerSystemCode))
                throw new ArgumentException(ValueCantBeNull, nameof(partnerSystemCode));

            if (string.IsNullOrWhiteSpace(interfaceCode))
                throw new ArgumentException(ValueCantBeNull, nameof(interfaceCode));

            if (string.IsNullOrWhiteSpace(dataObjectCode))
                throw new ArgumentException(ValueCantBeNull, nameof(dataObjectCode));

            this.PartnerSystemCode = partnerSystemCode;
            this.SystemInterfaceCode = interfaceCode;
            this.SystemInterfaceVersion = interfaceVersion;
            this.DataObjectCode = dataObjectCode;
        }

        /// <summary>
        /// Parses text of the form "partner/interface/3/object". The text must split into exactly
        /// four parts on '/', so a leading or trailing slash makes it fail.
        /// </summary>
        public DataObjectPath(string dataObjectIdentifier)
        {
            if (string.IsNullOrWhiteSpace(dataObjectIdentifier))
                throw new ArgumentException(ValueCantBeNull, nameof(dataObjectIdentifier));

            // Empty segments are kept, so "a//1/b" passes the count check and gives an empty
            // SystemInterfaceCode.
            var parts = dataObjectIdentifier.Split('/');

            if (parts.Length != 4)
                throw new ArgumentException($"Data Object identifier must be in the following format: partnerSystemCode/systemInterfaceCode/systemInterfaceVersion/dataObjectCode", nameof(dataObjectIdentifier));

            int version;
            // The version must parse as an int. "v1" or an out-of-range number throws, and this
            // exception carries no parameter name.
            if (!int.TryParse(parts[2], out version))
                throw new ArgumentException($"Data Object identifier must be in the following format: partnerSystemCode/systemInterfaceCode/systemInterfaceVersion/dataObjectCode. The version specified must be an integer.");

            this.PartnerSystemCode = parts[0];
            this.SystemInterfaceCode = parts[1];
            this.SystemInterfaceVersion = version;
            this.DataObjectCode = parts[3];

        }

        private const string ValueCantBeNull = "Value cannot be null or whitespace.";

        /// <summary>
        /// This is a unique (within subscription) string that a partner system has for their system.
        /// This is the first portion of a Data Object Identifier.
        /// </summary>
        public string PartnerSystemCode { get; }

        /// <summary>
        /// This is a unique (within partner) string that this interface can be referenced by.  This is the second
        /// portion of a Data Object Identifier.
        /// </summary>
        public string SystemInterfaceCode { get; }

        /// <summary>
        /// A unique version number (unique within an interface and a subscription). This is the third portion of the Data
        /// Object Identifier.
        /// </summary>
        public int SystemInterfaceVersion { get; }

        /// <summary>
        /// This is a unique (within system interface instance) data object code.  This is the fourth portion of the
        /// Data Object Identifier.
        /// </summary>
        public string DataObjectCode { get; }

        /// <summary>
        /// This produces the same four-part form the string constructor parses, so the two
        /// round-trip for valid codes.
        /// </summary>
        public override string ToString() =>
            $"{this.PartnerSystemCode}/{this.SystemInterfaceCode}/{this.SystemInterfaceVersion}/{this.DataObjectCode}";

        /// <summary>
        /// Allow URLs with the format: partnerSystemCode/systemInterfaceCode/systemInterfaceVersion/dataObjectCode
        /// to be used to construct a new DataObjectPath object.
        /// </summary>
        public static implicit operator DataObjectPath(string path) => new DataObjectPath(path);
    }
}
