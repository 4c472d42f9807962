namespace Velrilin.Attachments.Spectrum.DataExchange.PR.Employees {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    public delegate void AddEmp_ReqCompletedEventHandler(object sender, AddEmp_ReqCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    public delegate void UpdateEmp_PR_TaxCompletedEventHandler(object sender, UpdateEmp_PR_TaxCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    public delegate void UpdateEmp_PersonalCompletedEventHandler(object sender, UpdateEmp_PersonalCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    public delegate void UpdateEmp_ReqCompletedEventHandler(object sender, UpdateEmp_ReqCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    public delegate void UpdateEmp_UDFCompletedEventHandler(object sender, UpdateEmp_UDFCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
    public delegate void Update_Empl_Vol_DedCompletedEventHandler(object sender, Update_Empl_Vol_DedCompletedEventArgs e);
}
