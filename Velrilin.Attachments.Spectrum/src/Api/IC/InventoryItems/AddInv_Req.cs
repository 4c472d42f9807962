namespace Velrilin.Attachments.Spectrum.Api.IC.InventoryItems
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    public delegate void AddInv_ReqCompletedEventHandler(object sender, AddInv_ReqCompletedEventArgs e);
}
