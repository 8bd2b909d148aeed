using System.Runtime.CompilerServices;

// The iOS design assembly's ControlInit/IOS7 initializers read the model's resource strings (SR, internal) for the texts and icons they set.
[assembly: InternalsVisibleTo("Infragistics.Prototypes.IOS.Design")]
