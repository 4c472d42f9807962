/*
 * Enable flags for fixed-price and unit-price contracts. Their Descriptions share the contract
 * master and user-field tables and differ only in the draw table.
 */
using PriviNia.Core.ServiceConfigSchema.Attributes;

namespace Velrilin.Attachments.Spectrum.SystemInterfaces.ar._1
{
    public class ContractFixedPriceConfig
    {
        [Description(@"CR_CONTRACT_MASTER, CR_DRAW_REQUEST_DETAIL_MC, CR_CONTRACT_USR_FLDS_DET, PA_USER_FIELDS_SETUP_U_MC -> spectrum/ar/1/contract_fixed_price")]
        public bool Enable { get; set; }

    }
    /// <summary>
    /// Counterpart of the class above for unit-price billing.
    /// </summary>
    public class ContractUnitPriceConfig
    {
        [Description(@"CR_CONTRACT_MASTER, CR_DRAW_UNIT_PRICE_BILL_MC, CR_CONTRACT_USR_FLDS_DET, PA_USER_FIELDS_SETUP_U_MC -> spectrum/ar/1/contract_unit_price")]
        public bool Enable { get; set; }

    }
}
