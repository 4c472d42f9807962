namespace Velrilin.Attachments.Spectrum.DataExchange.EC.Equipment
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    public delegate void AddEquip_ReqCompletedEventHandler(object sender, AddEquip_ReqCompletedEventArgs e);
}
