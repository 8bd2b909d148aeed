/*
 * Editable property named AppliedTheme whose reads and writes go through the
 * control-initialisation services passed to the constructor. Writing turns the value into a string
 * and asks the services to set that theme on the target; reading asks them for the current theme
 * key of the target taken as a DataObject.
 */
using System;
using Infragistics.Models.Data;
using Infragistics.Models.PropertyEditor;
using Infragistics.Prototypes.Documents.Views.Services.ControlInit;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.IOS.Design.EditableProperties
{
    public class AppliedThemeEditableProperty : EditableProperty
    {
        private readonly ControlInitServices _controlInitializingServices;

        #region Constructor

        public AppliedThemeEditableProperty(ControlInitServices controlInitializingServices)
        {
            _controlInitializingServices = controlInitializingServices;
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// Returns true, flagging this property as one whose write reaches beyond its own value.
        /// </summary>
        public override bool UpdatesMultipleProperties
        {
            get { return true; }
        }

        public override string Name
        {
            get { return "AppliedTheme"; }
        }

        public override Type PropertyType
        {
            get { return typeof(string); }
        }

        #endregion Properties

        #region Methods

        public override void SetValue(object obj, object value)
        {
            // A null value throws here through ToString, and an object that is not a Control
            // reaches the services as null.
            _controlInitializingServices.SetThemeForControl(value.ToString(), obj as Control);
        }

        public override object GetValue(object obj)
        {
            // An object that is not a DataObject reaches the services as null.
            return _controlInitializingServices.CurrentThemeKey(obj as DataObject);
        }
        #endregion Methods
    }
}
