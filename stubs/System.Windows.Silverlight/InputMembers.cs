// Stands in for Silverlight's input members that WPF lacks: Key.Ctrl/Shift/Unknown, ModifierKeys.Apple, FocusManager.GetFocusedElement(), KeyEventArgs.PlatformKeyCode.
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;

// Extension members in the global namespace, as a type's own members are: no using is needed to reach them.
public static class InputMembers
{
    extension(Key)
    {
        /// <summary>Silverlight's single Ctrl key (WPF tells LeftCtrl from RightCtrl); not a constant, so `case Key.Ctrl:` needs `case Key.LeftCtrl:`.</summary>
        public static Key Ctrl => Key.LeftCtrl;

        /// <summary>Silverlight's single Shift key.</summary>
        public static Key Shift => Key.LeftShift;

        /// <summary>Silverlight's key for platform keys it does not name; WPF's nearest is None.</summary>
        public static Key Unknown => Key.None;
    }

    extension(ModifierKeys)
    {
        /// <summary>The Mac's Command key, which Silverlight reports on the Windows key's flag.</summary>
        public static ModifierKeys Apple => ModifierKeys.Windows;
    }

    extension(FocusManager)
    {
        /// <summary>The element that has keyboard focus.</summary>
        public static object GetFocusedElement()
        {
            return Keyboard.FocusedElement;
        }
    }

    extension(KeyEventArgs e)
    {
        /// <summary>The platform's key code: the Windows virtual-key code of the key.</summary>
        public int PlatformKeyCode
        {
            get { return KeyInterop.VirtualKeyFromKey(e.Key == Key.System ? e.SystemKey : e.Key); }
        }
    }
}

public static class DesignerPropertiesMembers
{
    extension(DesignerProperties)
    {
        /// <summary>True inside a designer; a running application is never in one.</summary>
        public static bool IsInDesignTool => false;
    }
}

public static class XamlReaderMembers
{
    extension(XamlReader)
    {
        /// <summary>Silverlight's XamlReader.Load(string): parses XAML text.</summary>
        public static object Load(string xaml)
        {
            return XamlReader.Parse(xaml);
        }
    }
}
