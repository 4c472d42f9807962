using System.Data.Common;

namespace System.Runtime.CompilerServices
{
    // net48 lacks the attribute; the compiler only needs its name to emit a module initializer.
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    internal sealed class ModuleInitializerAttribute : Attribute { }
}

namespace PriviNia.Tests
{
    internal static class ProviderTableInitializer
    {
        // DbProviderFactories reads its provider table (App.config registers System.Data.SQLite)
        // once; if that first read meets another thread setting up the configuration, it keeps an
        // empty table for the whole run. Read it as the test assembly loads, before any test runs.
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void ReadProviderTable() => DbProviderFactories.GetFactoryClasses();
    }
}
