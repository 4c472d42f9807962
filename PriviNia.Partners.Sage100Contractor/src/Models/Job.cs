using System;
using System.ComponentModel.DataAnnotations.Schema;
using PriviNia.Core.ObjectRepository;

namespace PriviNia.Partners.Sage100Contractor.Models
{
    /// <summary>
    /// A job; ObjectRef holds the job number, by which the repository finds it.
    /// </summary>
    public class Job : Sage100ContractorBase, IObjectRef
    {
        [PrimaryIdentifier]
        public string ObjectRef { get; set; }

        public string Name { get; set; }
        public string ShortName { get; set; }

        /// <summary>
        /// The client's Id; the upload processor resolves it to the client's service key.
        /// </summary>
        public string ClientRef { get; set; }

        [ForeignKey("Client")]
        public int? ClientRef_ServiceId { get; set; }
        public Client Client { get; set; }

        public string Addr1 { get; set; }
        public string Addr2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string PostalCode { get; set; }

        /// <summary>
        /// The tax district number; the upload processor resolves it to the district's service key.
        /// </summary>
        public string SalesTaxDistrictRef { get; set; }

        [ForeignKey("TaxDistrict")]
        public int? SalesTaxDistrictRef_ServiceId { get; set; }
        public TaxDistrict TaxDistrict { get; set; }

        public string LocalPayrollTaxDistrictRef { get; set; }
        public string DepartmentRef { get; set; }

        public string DiscountTerms { get; set; }
        public string DueTerms { get; set; }
        public string DiscountRate { get; set; }
        public string ContractAmount { get; set; }

        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }

        public string JobStatus { get; set; }
        public string Certified { get; set; }
        public string Memo { get; set; }
        public string EstSalesPriceAmount { get; set; }
        public string ActualSalesPriceAmount { get; set; }
        public string SquareFeet { get; set; }
    }
}
