/*
 * Holds a project row with links to customer, tax rate, contract, manager and department. It also
 * carries terms and discount rate, actual and projected dates, values, and addresses.
 */
namespace PriviNia.Core.ConformedDbModels
{
    /// <summary>
    /// Represents a Project in your source ERP.
    /// </summary>
    public class Project : ConformedBase
    {
        public string Number { get; set; }
        public string Name { get; set; }
        public int? Customer_Id { get; set; }
        /// <summary>
        /// The shipping address has both an id and an object, while BillingAddress below is an
        /// object with no id column.
        /// </summary>
        public int? ShippingAddress_Id { get; set; }
        public Address ShippingAddress { get; set; }
        public int? TaxRate_Id { get; set; }
        public string DiscountTerms { get; set; }
        public string DueTerms { get; set; }
        public decimal? DiscountRate { get; set; }
        public System.DateTime? StartDate { get; set; }
        public System.DateTime? EndDate { get; set; }
        public decimal? EstimatedValue { get; set; }
        public decimal? ContractAmount { get; set; }
        public decimal? SquareFootage { get; set; }
        public Address BillingAddress { get; set; }
        public string Description { get; set; }
        public string ProjectType { get; set; }
        public System.DateTime? ProjectedStartDate { get; set; }
        public System.DateTime? ProjectedEndDate { get; set; }
        /// <summary>
        /// Non-nullable, so a project never set reads as inactive.
        /// </summary>
        public bool Active { get; set; }
    
        /// <summary>
        /// Free-text department, kept apart from the separate nullable Department_Id link.
        /// </summary>
        public string Department { get; set; }
        public int? Manager_Id { get; set; }
        /// <summary>
        /// Company and LiabilityTemplate are plain nullable ints without the *_Id suffix.
        /// </summary>
        public int? Company { get; set; }
        public int? Contract_Id { get; set; }
        public int? Department_Id { get; set; }
        public string InsuranceNotes { get; set; }
        public int? LiabilityTemplate { get; set; }
        public string ManagerEmail { get; set; }
    }
}
