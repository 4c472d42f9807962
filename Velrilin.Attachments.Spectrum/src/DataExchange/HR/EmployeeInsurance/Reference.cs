namespace Velrilin.Attachments.Spectrum.DataExchange.HR.EmployeeInsurance {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    public delegate void HREmployeeInsuranceCompletedEventHandler(object sender, HREmployeeInsuranceCompletedEventArgs e);
}
