using System;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using Infragistics.Controls.Editors;

namespace Infragistics.AutomationPeers
{
    /// <summary>
    /// Exposes <see cref="XamNumericEditor"/> types to the UI Automation infrastructure.
    /// </summary>
    /// <remarks>
    /// <para>Through <see cref="XamNumericEditorAutomationPeer"/>, <see cref="XamNumericEditor"/>  components provide
    /// that data to UI Automation clients.  <see cref="XamNumericEditorAutomationPeer"/> converts
    /// high-level <see cref="XamNumericEditor"/> types into UI-Automation-specific types.</para>
    /// </remarks>
    public class XamNumericEditorAutomationPeer : TextBoxAutomationPeer, IValueProvider
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="XamNumericEditorAutomationPeer"/> class with a specified owner.
        /// </summary>
        /// <param name="owner"><see cref="XamNumericEditor"/> object that corresponds to upper most automation peer</param>
        public XamNumericEditorAutomationPeer(XamMaskedEditor owner)
            : base(owner)
        {
        }

        #endregion //Constructor

        #region Base class overrides
        
        #region GetClassNameCore

        /// <summary>
        /// Gets the name of the class.
        /// </summary>
        /// <returns>The string value that represents the class name.</returns>
        protected override string GetClassNameCore()
        {
            // Reports the owner's runtime type name, e.g. the numeric editor class rather than
            // this peer.
            return Owner.GetType().Name;
        }
        #endregion //GetClassNameCore
        
        #endregion // Base Class Overrides

        #region Methods

        #region SetValue

        /// <summary>
        /// Requests that the specified value be set on the object referenced by the <see cref="XamMaskedEditor"/> object.
        /// </summary>
        /// <param name="value">The value to set. The provider should convert the text value to their
        ///                                         intrinsic value.</param>
        public void SetValue(string value)
        {
            // Only Double, Int64, Int32 and Int16 value types are handled. Text for any other
            // type, or text that does not parse, is dropped without an error and the value stays
            // as it was.
            Type valueType = OwningNumericEditor.ValueType;

            // Type.GetType("System.Double") resolves to typeof(double), so this is an exact type
            // match; derived or nullable types do not match.
            if (valueType.Equals(Type.GetType("System.Double")))
            {
                double resultValue;
                // TryParse without a provider reads the text using the current culture, not the
                // editor's Culture.
                bool successfullyParsed = double.TryParse(value, out resultValue);
                if (successfullyParsed)
                {
                    // The parsed value is stored boxed as its own type, so Value's runtime type
                    // matches ValueType.
                    OwningNumericEditor.Value = resultValue;
                }
            }
            else if (valueType.Equals(Type.GetType("System.Int64")))
            {
                long resultValue;
                bool successfullyParsed = long.TryParse(value, out resultValue);
                if (successfullyParsed)
                {
                    OwningNumericEditor.Value = resultValue;
                }
            }
            else if (valueType.Equals(Type.GetType("System.Int32")))
            {
                int resultValue;
                bool successfullyParsed = int.TryParse(value, out resultValue);
                if (successfullyParsed)
                {
                    OwningNumericEditor.Value = resultValue;
                }
            }
            else if (valueType.Equals(Type.GetType("System.Int16")))
            {
                short resultValue;
                bool successfullyParsed = short.TryParse(value, out resultValue);
                if (successfullyParsed)
                {
                    OwningNumericEditor.Value = resultValue;
                }
            }

        }
        #endregion //SetValue

        #endregion //Methods

        #region Properties

        private XamMaskedEditor OwningNumericEditor
        {
            get 
            {
                return Owner as XamMaskedEditor;
            }
        }


        #region IValueProvider Members

        #region IsReadOnly

        /// <summary>
        /// Gets a value that indicates whether the element is read-only.
        /// </summary>
        public bool IsReadOnly
        {
            get 
            { 
                // As in the masked peer, read-only is derived from IsEnabled and IsReadOnly.
                return !OwningNumericEditor.IsEnabled || OwningNumericEditor.IsReadOnly;
            }
        }
        #endregion //IsReadOnly
  
        #region Value

        /// <summary>
        /// Gets the value of the element.
        /// </summary>
        public string Value
        {
            get
            {
                // A null value is reported as null instead of being turned into text.
                if (OwningNumericEditor.Value != null)
                {
                    return OwningNumericEditor.Value.ToString();
                }
                return null;
            }
        }
        #endregion //Value 

        #endregion IValueProvider Members

        #endregion //Properties
    }
}
