namespace Velrilin.Attachments.Spectrum.DataExchange.AP.Subcontract
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.6.1055.0")]
    public delegate void UpdateSubcontractPhasesCompletedEventHandler(object sender, UpdateSubcontractPhasesCompletedEventArgs e);
}
