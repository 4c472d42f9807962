namespace Velrilin.Attachments.Spectrum.DataExchange.HR.EmployeeDependents {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    public delegate void HREmployeeDependentsCompletedEventHandler(object sender, HREmployeeDependentsCompletedEventArgs e);
}
