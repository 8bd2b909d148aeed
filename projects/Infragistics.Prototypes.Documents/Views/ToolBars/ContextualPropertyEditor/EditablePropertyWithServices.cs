using System;
using Infragistics.Models.PropertyEditor;
using Infragistics.Prototypes.Documents.Views.Services;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor
{
    /// <summary>
    /// Editable property that keeps a weak reference to the <see cref="ViewDesignerServices"/>.
    /// </summary>
    public abstract class EditablePropertyWithServices : EditablePropertyBase
    {
        /// <summary>
        /// This is held weakly so the property does not keep the designer services alive. Once they
        /// are collected, Services reads null.
        /// </summary>
        private WeakReference _service;

        /// <summary>
        /// Gets or sets the services.
        /// </summary>
        /// <value>The services.</value>
        public ViewDesignerServices Services 
        { 
            get
            {
                if (_service != null && _service.IsAlive)
                {
                    return _service.Target as ViewDesignerServices;
                }
                else
                {
                    return null;
                }
            }
            set
            {
                // Assigning null still creates a wrapper, and the getter then returns null.
                _service = new WeakReference(value); 
            }
        }
    }
}
