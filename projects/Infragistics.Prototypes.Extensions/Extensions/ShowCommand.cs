namespace Infragistics.Prototypes.Extensions
{
    /// <summary>
    /// The nShowCmd values that NativeMethods.ShellExecute passes to the shell.
    /// </summary>
    public enum ShowCommand : int
    {
        Hide = 0,
        ShowNormal = 1
    }
}
