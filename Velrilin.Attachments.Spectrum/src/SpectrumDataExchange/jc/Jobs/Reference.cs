namespace Velrilin.Attachments.Spectrum.SpectrumDataExchange.jc.Jobs {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    public delegate void AddJobCompletedEventHandler(object sender, AddJobCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    public delegate void UpdateJobCompletedEventHandler(object sender, UpdateJobCompletedEventArgs e);
}
