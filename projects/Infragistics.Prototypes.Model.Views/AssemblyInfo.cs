using System.Runtime.CompilerServices;

// 022 Module.cs registers SR.ResourceManager (internal) with its ResourceManagerRegistry.
[assembly: InternalsVisibleTo("Infragistics.Prototypes.Documents")]
