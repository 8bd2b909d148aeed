// Stands in for Silverlight's typing of column bindings as Binding: BindingBase.Path and .Source (WPF's DataGridBoundColumn.Binding is a BindingBase).
using System;
using System.Windows;
using System.Windows.Data;

// Extension members in the global namespace, as a type's own members are: no using is needed to reach them.
public static class BindingBaseMembers
{
    extension(BindingBase binding)
    {
        public PropertyPath Path
        {
            get { var b = binding as Binding; return b == null ? null : b.Path; }
            set { ((Binding)binding).Path = value; }
        }

        public object Source
        {
            get { var b = binding as Binding; return b == null ? null : b.Source; }
            set { ((Binding)binding).Source = value; }
        }
    }
}
