/*
 * Lazily builds and caches one shared group of twelve binding definitions that connect an iOS 7
 * password field model to a password box control. Ten entries copy a model property onto a control
 * property. Each of them reads the model value through the evaluator, which records that model
 * property as a dependency, and writes the control value after registering the target property as
 * bound. The WatermarkText entry reads and writes through an attached property rather than a plain
 * control property. The last two entries respond to the model's focus and release-focus actions
 * instead of copying a value.
 */
namespace Infragistics.Prototypes.IOS.Design
{
	using System.CodeDom;
	using System.CodeDom.Compiler;
	using System.Windows;
	using System.Windows.Media;
	using Infragistics.Models.Data;
	using Infragistics.Models.Data.Bindings;
	using Infragistics.Models.Data.Bindings.Evaluation;

	/// <summary>
	/// A generated class containing binding definitions.
	/// </summary>
	public static partial class BindingsIOS7
	{
		#region Statics

		/// <value>The <see cref="DataBindingGroup&lt;Model.IOS7.PasswordField, System.Windows.Controls.PasswordBox&gt;"/>.</value>
		public static DataBindingGroup<Model.IOS7.PasswordField, System.Windows.Controls.PasswordBox> PasswordFieldContent
		{
			// The first call builds the group, and every later call returns that same cached
			// instance, so all callers share one set of definitions.
			get
			{
				// The group is created only while the cached field is still null. Once assigned,
				// it is never rebuilt here.
				if (_passwordFieldContent == null)
				{
					// The array size must equal the number of initializers, or C# rejects the
					// code: ten property bindings plus two actions gives 12, so adding or removing
					// an entry means changing that number too. The model's FontStyle value feeds
					// two entries, one setting the control's FontWeight and one setting its
					// FontStyle. The model's Border value sets the control's BorderBrush. For the
					// FontWeight entry, the target reader gets the control's FontWeight, while the
					// dependency is registered on the model's FontStyle. In both action entries,
					// the first delegate sets IsTabStop to true and the second does the work, so
					// Focus is called on a control that is already marked as a tab stop.
					_passwordFieldContent = new DataBindingGroup<Model.IOS7.PasswordField, System.Windows.Controls.PasswordBox>(new DataBindingDefinition[12] {
						DataBindingDefinition.SourceToTarget<Model.IOS7.PasswordField, System.Windows.Controls.PasswordBox, string, Style>(
							null,
							null,
							(mo, e) => e.RegisterDependency<Model.IOS7.PasswordField>(mo, nameof(Model.IOS7.PasswordField.Style)).Style,
							mo => mo.Style,
							(mo, e, sv) => e.RegisterBoundProperty<System.Windows.Controls.PasswordBox>(mo, null, nameof(System.Windows.Controls.PasswordBox.Style)).Style = sv,
							null,
							null),

						DataBindingDefinition.SourceToTarget<Model.IOS7.PasswordField, System.Windows.Controls.PasswordBox, string, string>(
							null,
							null,
							(mo, e) => e.RegisterDependency<Model.IOS7.PasswordField>(mo, nameof(Model.IOS7.PasswordField.Password)).Password,
							mo => mo.Password,
							(mo, e, sv) => e.RegisterBoundProperty<System.Windows.Controls.PasswordBox>(mo, null, nameof(System.Windows.Controls.PasswordBox.Password)).Password = sv,
							null,
							null),

						DataBindingDefinition.SourceToTarget<Model.IOS7.PasswordField, System.Windows.Controls.PasswordBox, string, string>(
							null,
							null,
							(mo, e) => e.RegisterDependency<Model.IOS7.PasswordField>(mo, nameof(Model.IOS7.PasswordField.WatermarkText)).WatermarkText,
							mo => Infragistics.Prototypes.Controls.Design.Commons.ViewsControlAttachedProperties.GetWatermarkText(mo),
							(mo, e, sv) => Infragistics.Prototypes.Controls.Design.Commons.ViewsControlAttachedProperties.SetWatermarkText(e.RegisterBoundProperty<System.Windows.Controls.PasswordBox>(mo, typeof(Infragistics.Prototypes.Controls.Design.Commons.ViewsControlAttachedProperties), "WatermarkText"), sv),
							null,
							null),

						DataBindingDefinition.SourceToTarget<Model.IOS7.PasswordField, System.Windows.Controls.PasswordBox, Color, Brush>(
							null,
							null,
							(mo, e) => e.RegisterDependency<Model.IOS7.PasswordField>(mo, nameof(Model.IOS7.PasswordField.Foreground)).Foreground,
							mo => mo.Foreground,
							(mo, e, sv) => e.RegisterBoundProperty<System.Windows.Controls.PasswordBox>(mo, null, nameof(System.Windows.Controls.PasswordBox.Foreground)).Foreground = sv,
							null,
							null),

						DataBindingDefinition.SourceToTarget<Model.IOS7.PasswordField, System.Windows.Controls.PasswordBox, Color, Brush>(
							null,
							null,
							(mo, e) => e.RegisterDependency<Model.IOS7.PasswordField>(mo, nameof(Model.IOS7.PasswordField.Background)).Background,
							mo => mo.Background,
							(mo, e, sv) => e.RegisterBoundProperty<System.Windows.Controls.PasswordBox>(mo, null, nameof(System.Windows.Controls.PasswordBox.Background)).Background = sv,
							null,
							null),

						DataBindingDefinition.SourceToTarget<Model.IOS7.PasswordField, System.Windows.Controls.PasswordBox, double, double>(
							null,
							null,
							(mo, e) => e.RegisterDependency<Model.IOS7.PasswordField>(mo, nameof(Model.IOS7.PasswordField.FontSize)).FontSize,
							mo => mo.FontSize,
							(mo, e, sv) => e.RegisterBoundProperty<System.Windows.Controls.PasswordBox>(mo, null, nameof(System.Windows.Controls.PasswordBox.FontSize)).FontSize = sv,
							null,
							null),

						DataBindingDefinition.SourceToTarget<Model.IOS7.PasswordField, System.Windows.Controls.PasswordBox, string, FontFamily>(
							null,
							null,
							(mo, e) => e.RegisterDependency<Model.IOS7.PasswordField>(mo, nameof(Model.IOS7.PasswordField.FontFamily)).FontFamily,
							mo => mo.FontFamily,
							(mo, e, sv) => e.RegisterBoundProperty<System.Windows.Controls.PasswordBox>(mo, null, nameof(System.Windows.Controls.PasswordBox.FontFamily)).FontFamily = sv,
							null,
							null),

						DataBindingDefinition.SourceToTarget<Model.IOS7.PasswordField, System.Windows.Controls.PasswordBox, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontWeight>(
							null,
							null,
							(mo, e) => e.RegisterDependency<Model.IOS7.PasswordField>(mo, nameof(Model.IOS7.PasswordField.FontStyle)).FontStyle,
							mo => mo.FontWeight,
							(mo, e, sv) => e.RegisterBoundProperty<System.Windows.Controls.PasswordBox>(mo, null, nameof(System.Windows.Controls.PasswordBox.FontWeight)).FontWeight = sv,
							null,
							null),

						DataBindingDefinition.SourceToTarget<Model.IOS7.PasswordField, System.Windows.Controls.PasswordBox, Infragistics.Prototypes.Model.Views.Controls.FontStyle, System.Windows.FontStyle>(
							null,
							null,
							(mo, e) => e.RegisterDependency<Model.IOS7.PasswordField>(mo, nameof(Model.IOS7.PasswordField.FontStyle)).FontStyle,
							mo => mo.FontStyle,
							(mo, e, sv) => e.RegisterBoundProperty<System.Windows.Controls.PasswordBox>(mo, null, nameof(System.Windows.Controls.PasswordBox.FontStyle)).FontStyle = sv,
							null,
							null),

						DataBindingDefinition.SourceToTarget<Model.IOS7.PasswordField, System.Windows.Controls.PasswordBox, Color, Brush>(
							null,
							null,
							(mo, e) => e.RegisterDependency<Model.IOS7.PasswordField>(mo, nameof(Model.IOS7.PasswordField.Border)).Border,
							mo => mo.BorderBrush,
							(mo, e, sv) => e.RegisterBoundProperty<System.Windows.Controls.PasswordBox>(mo, null, nameof(System.Windows.Controls.PasswordBox.BorderBrush)).BorderBrush = sv,
							null,
							null),

						DataBindingDefinition.SourceAction<System.Windows.Controls.PasswordBox>(
							Infragistics.Prototypes.Model.Views.Controls.PasswordBox.FocusAction,
							(o, v) => o.IsTabStop = true,
							(o, v) =>
                                o.Focus()),

						DataBindingDefinition.SourceAction<System.Windows.Controls.PasswordBox>(
							Infragistics.Prototypes.Model.Views.Controls.PasswordBox.ReleaseFocusAction,
							(o, v) => o.IsTabStop = true,
							(o, v) =>
							{
								// Releasing focus moves it onto the application's root visual. The
								// as-cast yields null when that root is missing or is not a
								// Control.
								var root = System.Windows.Application.Current.RootVisual as System.Windows.Controls.Control;
								// When there is no Control root, the release action does nothing,
								// and focus stays where it was.
								if (root != null)
									root.Focus();
							}),
					});
				}

				// Returns the same cached group on every call after the first, so changes to it
				// are seen by all users.
				return _passwordFieldContent;
			}
		}
		#endregion //Statics
	}
}
