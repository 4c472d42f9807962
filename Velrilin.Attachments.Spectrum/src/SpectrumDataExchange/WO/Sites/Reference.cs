namespace Velrilin.Attachments.Spectrum.SpectrumDataExchange.WO.Sites {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    public delegate void AddWOSiteAddressCompletedEventHandler(object sender, AddWOSiteAddressCompletedEventArgs e);
}
