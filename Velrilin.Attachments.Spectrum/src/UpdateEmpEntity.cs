/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
public delegate void UpdateEmpEntityCompletedEventHandler(object sender, UpdateEmpEntityCompletedEventArgs e);
