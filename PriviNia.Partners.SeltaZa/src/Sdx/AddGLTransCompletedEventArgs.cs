namespace Privinia.Partners.SeltaZa.Sdx {
    using System.CodeDom.Compiler;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.3038")]
    public delegate void AddGLTransCompletedEventHandler(object sender, AddGLTransCompletedEventArgs e);
}
