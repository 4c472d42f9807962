/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.8.3928.0")]
public delegate void AddPhaseCompletedEventHandler(object sender, AddPhaseCompletedEventArgs e);
