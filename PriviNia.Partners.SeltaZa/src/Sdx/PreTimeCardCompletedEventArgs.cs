namespace PriviNia.Partners.SeltaZa.Sdx {
    using PriviNia.Partners.SeltaZa.Sdx;
    using System.CodeDom.Compiler;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.6.1586.0")]
    public delegate void PreTimeCardCompletedEventHandler(object sender, PreTimeCardCompletedEventArgs e);
}
