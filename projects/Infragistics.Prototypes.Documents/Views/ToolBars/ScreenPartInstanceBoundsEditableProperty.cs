/*
 * Exposes the bounds of a selected data object for property editing. When the object is a
 * BorderedContent, reads and writes go to its first ScreenPartInstance ancestor; otherwise they go
 * to the object itself. The getter, the setter passed to the base class and GetSource all resolve
 * the target through GetScreenPartInstance, so they agree on which object is edited.
 */
using System;
using Infragistics.Models.Data;
using Infragistics.Models.PropertyEditor;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;
using System.Linq;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
    /// <summary>
    /// The editable property for the <see cref="ScreenPartInstance"/> of a <see cref="BorderedContent"/> having the selected item.
    /// </summary>
    /// <seealso cref="DelegateEditableProperty{DataObject,Bounds}" />
    public class ScreenPartInstanceBoundsEditableProperty
        : DelegateEditableProperty<DataObject, Bounds>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ScreenPartInstanceBoundsEditableProperty"/> class.
        /// </summary>
        /// <param name="name">The name of the property.</param>
        public ScreenPartInstanceBoundsEditableProperty(string name)
            : base(
            name: name,
            getter: _GetBounds,
            setter: (content, bounds) =>
            {
                DataObject screenPartInstance = GetScreenPartInstance(content);
                // A BorderedContent with no ScreenPartInstance ancestor resolves to null, so the
                // write is dropped.
                if (screenPartInstance != null)
                    screenPartInstance.SetBounds(bounds);
            })
        {
        }

        public override bool BrowsableWhenMultiple
        {
            get { return false; }
        }

        private static readonly Func<DataObject, Bounds> _GetBounds = content =>
        {
            DataObject screenPartInstance = GetScreenPartInstance(content);
            if (screenPartInstance != null)
            {
                return screenPartInstance.GetBounds();
            }
            else
            {
                // Reported whenever no target resolves, including for a null input.
                return Bounds.Zero;
            }
        };

        public static DataObject GetScreenPartInstance(DataObject obj)
        {
            BorderedContent borderedContent = obj as BorderedContent;

            // Objects other than BorderedContent, and null, come back unchanged.
            if (borderedContent == null)
                return obj;

            // Ancestors is filtered to ScreenPartInstance; the first one returned wins, and none
            // gives null.
            return borderedContent.Ancestors<ScreenPartInstance>().FirstOrDefault();
        }

        public override object GetSource(object obj)
        {
            return GetScreenPartInstance(obj as DataObject);
        }
    }
}
