namespace Velrilin.Attachments.Spectrum.DataExchange.AR.ChangeOrder {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    public delegate void ARChangeOrderCompletedEventHandler(object sender, ARChangeOrderCompletedEventArgs e);
}
