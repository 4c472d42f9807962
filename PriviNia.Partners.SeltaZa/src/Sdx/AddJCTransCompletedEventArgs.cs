using System.CodeDom.Compiler;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;

namespace PriviNia.Partners.SeltaZa.Sdx
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "4.6.1055.0")]
    public delegate void AddJCTransCompletedEventHandler(object sender, AddJCTransCompletedEventArgs e);
}
