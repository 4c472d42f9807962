namespace Velrilin.Attachments.Vista.jc.v2.contracts.add
{
    /// <summary>
    /// Sequence numbers (DDFI Seq) of the contract master form fields the handler reads. No file names these numbers; each is -1 (no such sequence), so reading it finds no property.
    /// </summary>
    public static class Contract
    {
        public const int ContractCode = -1;
        public const int ContractCompany = -1;
        public const int ContractDefaultBillType = -1;
        public const int ContractItemDepartment = -1;
        public const int ContractItemTaxCode = -1;
        public const int ContractRetainPCT = -1;
    }
}
