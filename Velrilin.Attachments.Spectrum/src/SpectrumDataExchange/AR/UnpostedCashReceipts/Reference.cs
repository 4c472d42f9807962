namespace Velrilin.Attachments.Spectrum.SpectrumDataExchange.AR.UnpostedCashReceipts {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    public delegate void UnpostedCashReceiptsAddCompletedEventHandler(object sender, UnpostedCashReceiptsAddCompletedEventArgs e);
}
