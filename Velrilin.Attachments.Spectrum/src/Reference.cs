using Velrilin.Attachments.Spectrum.DataExchange;
using Velrilin.Attachments.Spectrum.UpdateSubcontractService;

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
public delegate void ARChangeRequestCompletedEventHandler(object sender, ARChangeRequestCompletedEventArgs e);

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
public delegate void AddEquipMeterReadingCompletedEventHandler(object sender, AddEquipMeterReadingCompletedEventArgs e);

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
public delegate void AddPhaseCompletedEventHandler(object sender, AddPhaseCompletedEventArgs e);

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.6.1055.0")]
public delegate void CustomerBilltoCompletedEventHandler(object sender, CustomerBilltoCompletedEventArgs e);

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
public delegate void UpdateEmpEntityCompletedEventHandler(object sender, UpdateEmpEntityCompletedEventArgs e);

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.6.1055.0")]
public delegate void UpdateSubcontractCompletedEventHandler(object sender, UpdateSubcontractCompletedEventArgs e);
