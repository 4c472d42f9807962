using PriviNia.Partners.SeltaZa.Webservices.AddPhase;
[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.6.1055.0")]
public delegate void AddPhaseCompletedEventHandler(object sender, AddPhaseCompletedEventArgs e);
