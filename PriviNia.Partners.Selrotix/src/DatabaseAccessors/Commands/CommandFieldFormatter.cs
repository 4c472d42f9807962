/*
 * Declares a public class with no members in this namespace.
 */
namespace PriviNia.Partners.Selrotix.DatabaseAccessors.Commands
{
    public class CommandFieldFormatter
    {
    }



}
