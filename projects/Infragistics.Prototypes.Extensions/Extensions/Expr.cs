using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using System.Collections.ObjectModel;
#region Designer Support / WinRT Compat
#if WPF
	using System.Windows.Interactivity;
#else
	using Microsoft.Expression.Interactivity.Layout;
#endif
#endregion

namespace Infragistics.Prototypes.Extensions
{
    public class Operands : System.Collections.ObjectModel.Collection<object>
    {
    }

    [ContentProperty("Operands")]
    public class Expr :
        MarkupExtension
    {
        private readonly Expression _bindingTarget;
        private Operands _operands;

        public Expr()
            : base()
        {
            _bindingTarget = new Expression();
        }

        public Operands Operands
        {
            get { return _operands ?? (_operands = new Operands()); }
            set { _operands = value; }
        }

        public object TargetNullValue { get; set; }

        public OperationKind Op { get; set; }

        public IValueConverter Converter { get; set; }

        public string StringFormat { get; set; }

        public object Value
        {
            get
            {
                _bindingTarget.Update();
                return _bindingTarget.Result;
            }
        }

        public object A { get { throw new NotSupportedException(); } set { Operands.Add(value); } }

        public object B { get { throw new NotSupportedException(); } set { Operands.Add(value); } }

        public object C { get { throw new NotSupportedException(); } set { Operands.Add(value); } }

        public Expression Binding
        {
            get { return _bindingTarget; }
        }

        public FrameworkElement Target
        {
            get;
            set;
        }

        public bool FailIfUpdatedByTarget
        {
            get;
            set;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            var target = serviceProvider.GetService(typeof(IProvideValueTarget)) as IProvideValueTarget;
            if (target != null)
            {
                this.Target = target.TargetObject as FrameworkElement;

                if (Target != null)
                {
                    UpdateBindingTarget();

                    var dp = target.TargetProperty as DependencyProperty;
                    if (dp != null)
                    {
                        if (TargetNullValue != null)
                        {
                            Target.SetValue(dp, TargetNullValue);
                            _bindingTarget.SetResult(TargetNullValue);
                        }
                        else
                            _bindingTarget.SetResult(Target.GetValue(dp));
                    }
                    else
                    {
                        var prop = target.TargetProperty as PropertyInfo;
                        if (prop != null)
                        {
                            if (TargetNullValue != null)
                            {
                                prop.SetValue(Target, TargetNullValue, null);
                                _bindingTarget.SetResult(TargetNullValue);
                            }
                            else
                                _bindingTarget.SetResult(prop.GetValue(Target, null));
                        }
                    }

                    _bindingTarget.FailIfSetExternally = true;
                    var result = new Binding("Result")
                    {
                        Source = this._bindingTarget,
                        Converter = this.Converter,
                        StringFormat = (Op == OperationKind.Format ? null : StringFormat),
                        TargetNullValue = TargetNullValue,
                        Mode = FailIfUpdatedByTarget 
									? BindingMode.TwoWay 
									: BindingMode.OneWay
                    };

                    return result;
                }
                else
                    return this;
            }

            return null;
        }

        internal void UpdateBindingTarget()
        {
            _bindingTarget.Op = Op;
            _bindingTarget.Operands = this.Operands;
            _bindingTarget.StringFormat = this.StringFormat;
            _bindingTarget.Source = Target;
        }
    }

	public class If :
		Expr
	{
		public If()
		{
			Op = OperationKind.If;
		}

		public object Condition { get; set; }
		public object Then { get; set; }
		public object Else { get; set; }

		private bool _branchesAdded;

		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			if (!_branchesAdded)
			{
				this.Operands.Add(Condition);
				this.Operands.Add(Then);
				this.Operands.Add(Else);
				_branchesAdded = true;
			}
			return base.ProvideValue(serviceProvider);
		}
	}
}
