namespace Infragistics.Prototypes.Model
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public enum DocumentType
    {
        Dummy = 0,

        Page = 1,

        ScreenPart,

        Flow,

        Shares,

        Versions,

        CustomControl,

        View = Page,

        // names the shell uses
        Screen = Page,
        Screenpart = ScreenPart,
        Storyboard = Flow,
        FlowControl = Flow,
        Gui = Page,
        Views = Page,
        PrototypeDocument = Page,
        ControlDocument = ScreenPart,
        None = Dummy,
    }
}
