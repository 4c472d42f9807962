using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Core.ConformedDbModels
{

    /// <summary>
    /// Represents a Case in your source ERP.
    /// </summary>
    public class Case : ConformedBase
    {

        /// <summary>
        /// The name of the <see cref="Case"/>.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Id of the <see cref="Customer"/> associated with the <see cref="Case"/>.
        /// </summary>
        public int? Customer_Id { get; set; }

        /// <summary>
        /// The <see cref="Customer"/> associated with the <see cref="Case"/>.
        /// </summary>
        [ForeignKey("Customer_Id")]
        public Customer Customer { get; set; }
    }
}
