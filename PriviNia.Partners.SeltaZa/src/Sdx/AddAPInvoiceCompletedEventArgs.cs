using System.CodeDom.Compiler;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace PriviNia.Partners.SeltaZa.Sdx {
    using PriviNia.Partners.SeltaZa.Sdx;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.0.30319.33440")]
    public delegate void AddAPInvoiceCompletedEventHandler(object sender, AddAPInvoiceCompletedEventArgs e);
}
