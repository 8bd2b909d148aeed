using System.Runtime.CompilerServices;

// The Documents assembly's Module registers SR.ResourceManager (internal) with its ResourceManagerRegistry.
[assembly: InternalsVisibleTo("Infragistics.Prototypes.Documents")]
