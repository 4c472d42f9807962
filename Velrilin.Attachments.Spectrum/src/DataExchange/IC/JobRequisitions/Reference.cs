namespace Velrilin.Attachments.Spectrum.DataExchange.IC.JobRequisitions {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    public delegate void AddJob_ReqsCompletedEventHandler(object sender, AddJob_ReqsCompletedEventArgs e);
}
