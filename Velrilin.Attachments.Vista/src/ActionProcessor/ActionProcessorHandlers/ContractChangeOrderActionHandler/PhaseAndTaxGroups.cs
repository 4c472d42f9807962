namespace Velrilin.Attachments.Vista.ActionProcessor.ActionProcessorHandlers.ContractChangeOrderActionHandler
{
    /// <summary>
    /// The phase and tax groups of a company (HQCO.PhaseGroup, HQCO.TaxGroup).
    /// </summary>
    public class PhaseAndTaxGroups
    {
        public int PhaseGroup { get; set; }
        public int TaxGroup { get; set; }
    }
}
