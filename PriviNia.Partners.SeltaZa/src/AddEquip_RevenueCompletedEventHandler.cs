using PriviNia.Partners.SeltaZa.AddEquip_RevenueService;
[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
public delegate void AddEquip_RevenueCompletedEventHandler(object sender, AddEquip_RevenueCompletedEventArgs e);
