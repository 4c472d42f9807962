/*
 * Holds a service contract tagged by SiteID besides the inherited identifiers, with its dates,
 * status, billing period count and amount.
 */
using System;
using System.ComponentModel.DataAnnotations;
using PriviNia.Core.RecordProcessor;
using Varchar = System.ComponentModel.DataAnnotations.MaxLengthAttribute;

namespace PriviNia.Partners.SeltaZa.Models
{
    public class ServiceContract : SeltaZaBase
    {
        /// <summary>
        /// SiteID is capped at 120 characters here, while WoSitesUserDefinedFields caps its SiteID
        /// at 300.
        /// </summary>
        [UniqueIdentifier]
        [Varchar(120)]
        public string SiteID { get; set; }
        public string Description { get; set; }
        public DateTime? BeginDate { get; set; }
        public DateTime? EndDate { get; set; }
        public string StatusCode { get; set; }
        public string ContractType { get; set; }
        public decimal NumberOfBillPeriods { get; set; }
        public decimal ContractAmount { get; set; }
        public string WoType { get; set; }
        public string SalesTaxCode { get; set; }
        public string TaxableFlag { get; set; }
        public string OriginalContract { get; set; }
    }
}
