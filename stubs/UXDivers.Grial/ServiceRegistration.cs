// Stand-in for the UXDivers.Grial UI kit: makes the default services known to DependencyService as soon as this assembly is first used.
using System;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace UXDivers.Grial
{
    static class ServiceRegistration
    {
        /// <summary>
        /// The [assembly: Dependency] attributes are only seen when this assembly is already loaded
        /// at DependencyService's first look-up, which scans the loaded assemblies once; .NET loads
        /// it lazily, often later (the Application constructor does the first look-up). Registering
        /// the same implementation types here, when the assembly is first used, covers that. As
        /// with the attribute, an implementation registered explicitly for the interface still wins.
        /// </summary>
        [ModuleInitializer]
        internal static void RegisterDefaultServices()
        {
            try
            {
                DependencyService.Register<DefaultCultureServiceLocator>();
                DependencyService.Register<DefaultLayoutDirectionServiceLocator>();
            }
            catch (Exception)
            {
                // Never let a registration problem break loading the assembly; the attributes remain.
            }
        }
    }
}

namespace System.Runtime.CompilerServices
{
    /// <summary>Marks a module initializer (not in netstandard2.0; the compiler and runtime match it by name).</summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    sealed class ModuleInitializerAttribute : Attribute
    {
    }
}
