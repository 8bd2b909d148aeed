/*
 * Holds the designer services only through a WeakReference, so this property does not keep them
 * alive. The getter returns null once they are collected or if they were never set.
 */
using System;
using Infragistics.Models.Data;
using Infragistics.Models.PropertyEditor;
using Infragistics.Prototypes.Documents.Views.Services;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor
{
    public abstract class EditablePropertyWithServices : EditablePropertyBase
    {
        private WeakReference _service;
        public ViewDesignerServices Services
        {
            get { return _service != null && _service.IsAlive ? _service.Target as ViewDesignerServices : null; }
            set { _service = new WeakReference(value); }
        }
    }
}
