using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Infragistics.Controls.Grids
{
    /// <summary>
    /// A Combo box used inside the Pivot Grid UI.
    /// </summary>
    [DesignTimeVisible(false)]
    public class Dropdown : ComboBox, ISupportInitialize
    {
        #region DependencyProperties

        /// <summary>
        /// Identifies the <see cref="EmptyString"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty EmptyStringProperty =
            DependencyProperty.Register(
            "EmptyString",
            typeof(string),
            typeof(Dropdown),
            null);

        #endregion

        #region Ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="Dropdown"/> class.
        /// </summary>
        public Dropdown()
        {
            // Makes the default style for Dropdown apply. Derived choosers overwrite this key in
            // their own constructors, which run after this one.
            this.DefaultStyleKey = typeof(Dropdown);

            // Keeps the "Empty" and "Selected" visual states in step with every selection change
            // after the template is applied.
            this.SelectionChanged += Dropdown_SelectionChanged;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the text source.
        /// </summary>
        /// <value>The text source.</value>
        public PivotStringSettings StringSource
        {
            get
            {
                // The walk starts at the visual parent, not at this control. It returns the
                // StringSetting of the nearest IPivotStringSetting ancestor, or null when there is
                // none, for example before the control is in a visual tree.
                DependencyObject parent = this;

                while (parent != null)
                {
                    parent = VisualTreeHelper.GetParent(parent);

                    if (parent is IPivotStringSetting)
                    {
                        return (parent as IPivotStringSetting).StringSetting;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Used for versioning. Gets or sets the string to be shown when there
        /// is no selected item.
        /// </summary>
        public string EmptyString
        {
            get { return (string)GetValue(EmptyStringProperty); }
            set { SetValue(EmptyStringProperty, value); }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application
        /// code or internal processes (such as a rebuilding layout pass) call
        /// <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>. In
        /// simplest terms, this means the method is called just before a UI element
        /// displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The template parts only exist from here on, so any selection made earlier is
            // reflected now. SelectedIndex -1 means no selection and maps to "Empty". Passing
            // false switches state without transitions.
            if (this.SelectedIndex == -1)
            {
                VisualStateManager.GoToState(this, "Empty", false);
            }
            else
            {
                VisualStateManager.GoToState(this, "Selected", false);
            }
        }

        #endregion

        #region Event Handlers

        private void Dropdown_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.SelectedIndex == -1)
            {
                VisualStateManager.GoToState(this, "Empty", false);
            }
            else
            {
                VisualStateManager.GoToState(this, "Selected", false);
            }
        }

        #endregion

        /// <summary>
        /// Both ISupportInitialize members are no-ops, so batched initialization has no effect on
        /// this control.
        /// </summary>
        void ISupportInitialize.BeginInit()
        {

        }

        void ISupportInitialize.EndInit()
        {
            
        }
    }
}
