namespace PriviNia.Partners.SeltaZa.Sdx {
    using System.CodeDom.Compiler;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.6.1055.0")]
    public delegate void AddEmp_ReqCompletedEventHandler(object sender, AddEmp_ReqCompletedEventArgs e);
}
