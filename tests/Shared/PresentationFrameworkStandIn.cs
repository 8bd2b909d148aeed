// Test helper, compiled into the test projects whose assemblies under test carry WPF's ThemeInfo attribute.
// Mono has no PresentationFramework, so reading such an assembly's attributes (a ResourceManager does, for its neutral
// language) fails on that attribute's type. As the test assembly loads, it answers for PresentationFramework with itself,
// which holds the attribute's two types below.
using System;
using System.Runtime.CompilerServices;

// The tests run one at a time: under Mono a test on another thread may read such an attribute while the initializer below
// is still being run, before it answers (and Mono's Reflection.Emit, which the report exporters' MEF views use, fails when
// two tests emit at once).
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

internal static class PresentationFrameworkStandIn
{
    [ModuleInitializer]
    internal static void AnswerForPresentationFramework()
    {
        AppDomain.CurrentDomain.AssemblyResolve += (sender, args) =>
            args.Name.StartsWith("PresentationFramework,") ? typeof(PresentationFrameworkStandIn).Assembly : null;
    }
}

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    internal sealed class ModuleInitializerAttribute : Attribute { }
}

namespace System.Windows
{
    public enum ResourceDictionaryLocation { None, SourceAssembly, ExternalAssembly }

    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class ThemeInfoAttribute : Attribute
    {
        public ThemeInfoAttribute(ResourceDictionaryLocation themeDictionaryLocation, ResourceDictionaryLocation genericDictionaryLocation) { }
    }
}
