using PriviNia.Partners.SeltaZa.WebServices.AddJob;
[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.6.1055.0")]
public delegate void AddJobCompletedEventHandler(object sender, AddJobCompletedEventArgs e);
