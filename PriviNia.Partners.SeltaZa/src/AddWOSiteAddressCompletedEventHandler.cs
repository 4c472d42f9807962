using PriviNia.Partners.SeltaZa.AddWOSiteAddressService;
[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
public delegate void AddWOSiteAddressCompletedEventHandler(object sender, AddWOSiteAddressCompletedEventArgs e);
