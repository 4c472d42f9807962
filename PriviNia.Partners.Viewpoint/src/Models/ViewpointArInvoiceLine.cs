using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PriviNia.Partners.Viewpoint.Models
{
    /// <summary>
    /// A subset of viewpoint's APIL table with no constraints
    /// </summary>
    public class ViewpointArInvoiceLine
    {
        public string GLAccount { get; set; }
       
        /// <summary>
        /// LineNumber orders the lines within an invoice.
        /// </summary>
        public int LineNumber { get; set; }
        public decimal ExtendedPrice { get; set; }

        /// <summary>
        /// We overflow / overload this field with a string composition of job / (orginazation)phase / costtype
        /// </summary>
        public string Description { get; set; }

        public Int32 Id { get; set; }
        public string Number { get; set; }
    }
}
