using Infragistics.Models.PropertyEditor;
using Infragistics.Prototypes.Model.Views;
using System;
using System.Linq;

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
    /// <summary>
    /// The editable enabled state of the <see cref="ScreenPartInstance"/> of a <see cref="BorderedContent"/> having the selected item.
    /// </summary>
    /// <seealso cref="DelegateEditableProperty{BorderedContent,Boolean}" />
    public class ScreenPartInstanceIsEnabledEditableProperty
        : DelegateEditableProperty<BorderedContent, bool>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ScreenPartInstanceIsEnabledEditableProperty"/> class.
        /// </summary>
        /// <param name="name">The name of the property.</param>
        public ScreenPartInstanceIsEnabledEditableProperty(string name)
            : base(
            name: name,
            getter: _GetIsEnabled,
            setter: (content, value) =>
            {
                ScreenPartInstance screenPartInstance = GetScreenPartInstance(content);
                if (screenPartInstance != null)
                {
                    screenPartInstance.IsEnabled = value;
                }
            })
        {
        }

        /// <summary>
        /// Returns null when the content has no ScreenPartInstance among its ancestors.
        /// </summary>
        public static ScreenPartInstance GetScreenPartInstance(BorderedContent borderedContent)
        {
            return borderedContent.Ancestors<ScreenPartInstance>().FirstOrDefault();
        }

        public override object GetSource(object obj)
        {
            return GetScreenPartInstance(obj as BorderedContent);
        }

        /// <summary>
        /// Content with no ScreenPartInstance ancestor reads as enabled, so the editor shows true
        /// by default.
        /// </summary>
        private static readonly Func<BorderedContent, bool> _GetIsEnabled = content =>
        {
            ScreenPartInstance screenPartInstance = GetScreenPartInstance(content);
            if (screenPartInstance == null)
            {
                return true;
            }
            else
            {
                return screenPartInstance.IsEnabled;
            }
        };
    }
}
