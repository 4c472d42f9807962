/*
 * Identifies a data object by partner system code, interface code, interface version and data
 * object code, held as read-only values that a constructor sets once. The values come either as
 * four separate arguments, checked for blank strings, or as one slash-separated identifier that is
 * split and parsed. ToString writes the parts back in the same slash-separated order that the
 * string constructor reads.
 */
using System;

namespace PriviNia.Core.SystemInterface
{

    /// <summary>
    /// A pointer to a system interface data object.
    /// </summary>
    [Obsolete("Use Velrilin.Core.DataObjectPath instead.")]
    public class SystemInterfaceDataObjectPointer
    {
        /// <summary>
        /// Shared message for the blank-argument checks in both constructors.
        /// </summary>
        private const string ValueCantBeNull = "Value cannot be null or whitespace.";



        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SystemInterfaceDataObjectPointer" /> class.
        /// </summary>
        /// <param name="partnerSystemCode">The partner system code.</param>
        /// <param name="interfaceCode">The interface code.</param>
        /// <param name="interfaceVersion">The interface version.</param>
        /// <param name="dataObjectCode">The data object code.</param>
        public SystemInterfaceDataObjectPointer(string partnerSystemCode, string interfaceCode, int interfaceVersion, string dataObjectCode)
        {
            // Null, empty and whitespace-only codes are rejected, with the parameter name
            // attached. interfaceVersion has no check, so zero or negative values are kept.
            if (string.IsNullOrWhiteSpace(partnerSystemCode))
                throw new ArgumentException(ValueCantBeNull, nameof(partnerSystemCode));

            if (string.IsNullOrWhiteSpace(interfaceCode))
                throw new ArgumentException(ValueCantBeNull, nameof(interfaceCode));

          
            if (string.IsNullOrWhiteSpace(dataObjectCode))
                throw new ArgumentException(ValueCantBeNull, nameof(dataObjectCode));


            PartnerSystemCode = partnerSystemCode;
            SystemInterfaceCode = interfaceCode;
            SystemInterfaceVersion = interfaceVersion;
            DataObjectCode = dataObjectCode;
        }

        public SystemInterfaceDataObjectPointer(string dataObjectIdentifier)
        {
            if (string.IsNullOrWhiteSpace(dataObjectIdentifier))
                throw new ArgumentException(ValueCantBeNull, nameof(dataObjectIdentifier));



            // StringSplitOptions.None keeps empty segments, so "a//1/c" passes the count check
            // with an empty interface code. "a/b/1/c/d" has five parts and throws.
            var dataObjectIdentifierArray = dataObjectIdentifier.Split(new string[] { "/", }, StringSplitOptions.None);
            if (dataObjectIdentifierArray.Length != 4)
            {
                throw new ArgumentException("Data Object identifier must be in the following " +
                                            "format: partnerSystemCode/systemInterfaceCode/" +
                                            "systemInterfaceVersion/dataObjectCode", nameof(dataObjectIdentifier));
            }

            int interfaceVersion;
            // int.TryParse allows a leading sign and surrounding whitespace, so " -3" is accepted
            // as version -3. This exception carries no parameter name.
            if (!int.TryParse(dataObjectIdentifierArray[2], out interfaceVersion))
            {
                throw new ArgumentException("Data Object identifier must be in the following " +
                                            "format: partnerSystemCode/systemInterfaceCode/systemInterfaceVersion/dataObjectCode. The version specified must be an integer.");
            }

            // For "ERP/Orders/2/Invoice" this gives PartnerSystemCode "ERP", SystemInterfaceCode
            // "Orders", SystemInterfaceVersion 2 and DataObjectCode "Invoice".
            PartnerSystemCode = dataObjectIdentifierArray[0];
            SystemInterfaceCode = dataObjectIdentifierArray[1];
            SystemInterfaceVersion = interfaceVersion;
            DataObjectCode = dataObjectIdentifierArray[3];
        }

        #endregion



        #region Properties

        /// <summary>
        /// The partner system code.
        /// </summary>
        /// <value>The partner system.</value>
        public string PartnerSystemCode { get; }

        /// <summary>
        /// The interface code.
        /// </summary>
        /// <value>The system interface.</value>
        public string SystemInterfaceCode { get; }


        /// <summary>
        /// The interface version number.
        /// </summary>
        /// <value>The version number.</value>
        public int SystemInterfaceVersion { get; }

        /// <summary>
        /// The data object code.
        /// </summary>

        public string DataObjectCode { get; }

        #endregion



        #region Overridden Methods

        public override string ToString()
        {
            // Joins the parts in the order the string constructor reads them, so the example above
            // prints back as "ERP/Orders/2/Invoice".
            return $"{PartnerSystemCode}/{SystemInterfaceCode}/{SystemInterfaceVersion}/{DataObjectCode}";
        }

        #endregion
    }
}
