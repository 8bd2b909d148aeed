using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Markup;
using System.Collections;
#region Designer File Support / WinRT Compat
#if WPF
using System.Windows.Interactivity;
#else
using Microsoft.Expression.Interactivity;
#endif
#endregion

namespace Infragistics.Prototypes.Extensions
{
    [ContentProperty("Operands")]
    public class Expression : FrameworkElement
    {
        public static readonly DependencyProperty ResultProperty =
            DependencyProperty.Register("Result", typeof(object), typeof(Expression), new PropertyMetadata(null, OnResultChanged));

        public static readonly DependencyProperty SourceProperty =
            DependencyProperty.Register("Source", typeof(FrameworkElement), typeof(Expression), new PropertyMetadata(null, OnSourceChanged));

        public static readonly DependencyProperty OperandsProperty =
            DependencyProperty.Register("Operands", typeof(Operands), typeof(Expression), new PropertyMetadata(null));

        public static readonly DependencyProperty OpProperty =
            DependencyProperty.Register("Op", typeof(OperationKind), typeof(Expression), new PropertyMetadata(OperationKind.Format));
        public static readonly DependencyProperty StringFormatProperty =
            DependencyProperty.Register("StringFormat", typeof(string), typeof(Expression), new PropertyMetadata(null));

        private bool _bound = false;
        private bool _updatingResult = false;

        private static readonly List<DependencyProperty> _Properties =
            new List<DependencyProperty>();

        public Expression()
        {
            Operands = new Operands();

            IsHitTestVisible = false;
            Visibility = Visibility.Collapsed;
            Source = this;
        }

        public bool FailIfSetExternally { get; set; }

        public string StringFormat
        {
            get { return (string)GetValue(StringFormatProperty); }
            set { SetValue(StringFormatProperty, value); }
        }

        public OperationKind Op
        {
            get { return (OperationKind)GetValue(OpProperty); }
            set { SetValue(OpProperty, value); }
        }

        public Operands Operands
        {
            get { return (Operands)GetValue(OperandsProperty); }
            set { SetValue(OperandsProperty, value); }
        }

        public FrameworkElement Source
        {
            get { return (FrameworkElement)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        public object Result
        {
            get { return GetValue(ResultProperty); }
            set { SetValue(ResultProperty, value); }
        }

        public object A
        {
            get { throw new NotSupportedException(); }
            set { Operands.Add(value); }
        }

        public object B
        {
            get { throw new NotSupportedException(); }
            set { Operands.Add(value); }
        }

        public object C
        {
            get { throw new NotSupportedException(); }
            set { Operands.Add(value); }
        }

        private bool HasVisualTreeDependencies
        {
            get
            {
                return Operands.OfType<Binding>().Any(b => b.RelativeSource != null && b.RelativeSource.Mode == RelativeSourceMode.Self || b.ElementName != null);
            }
        }
        public void Bind()
        {
            if (_bound)
                return;
            Attach(Source);

            int idx = 0;
            if (Operands != null)
            {
                foreach (var op in Operands)
                {
                    var binding = op as Binding;
                    if (binding != null)
                    {
                        var p = GetProperty(idx);
                        idx = idx + 1;
                        SetBinding(p, UpdateBinding(binding));
                    }
                    else
                    {
                        var b = op as Expr;
                        if (b != null)
                        {
                            b.Target = Source;
                            b.UpdateBindingTarget();
                            if (b.Binding.HasVisualTreeDependencies == false || Source.IsInVisualTree(true))
                            {
                                b.Binding.Bind();
                            }

                            var p = GetProperty(idx);
                            idx = idx + 1;
                            SetBinding(p,
                                    new Binding("Result")
                                    {
                                        Source = b.Binding,
                                        Converter = b.Converter
                                    });
                        }
                    }
                }
            }

            _bound = true;
        }

        public void Unbind()
        {
            Unbind(Source);
        }

        public void SetResult(object result)
        {
            _updatingResult = true;
            try
            {
                Result = result;
            }
            finally
            {
                _updatingResult = false;
            }
        }

        public void Update()
        {
            object result;
            switch (Op)
            {
                case OperationKind.If:
                    {
                        var args = GetOperands(false).ToList();
                        if (args.Count == 3)
                        {
                            bool condition = (bool?)args[0] ?? false;
                            if (condition)
                                result = args[1];
                            else
                                result = args[2];
                        }
                        else
                            throw new InvalidOperationException("If operation requires three operands");
                        break;
                    }
                case OperationKind.Min:
                    {
                        result = GetOperands(true).Min();
                        break;
                    }
                case OperationKind.Max:
                    {
                        result = GetOperands(true).Max();
                        break;
                    }
                case OperationKind.GreaterThan:
                    {
                        var arg = GetOperands(true).Cast<IComparable>().ToArray();
                        if (arg.Length == 0)
                        {
                            result = null;
                        }
                        else if (arg.Length == 1)
                        {
                            result = true;
                        }
                        else
                        {
                            var first = arg[0];
                            result = first != null && arg.Skip(1).All(op => op == null || first.CompareTo(op) > 0);
                        }
                        break;
                    }
                case OperationKind.LessThan:
                    {
                        var arg = GetOperands(true).Cast<IComparable>().ToArray();
                        if (arg.Length == 0)
                        {
                            result = null;
                        }
                        else if (arg.Length == 1)
                        {
                            result = true;
                        }
                        else
                        {
                            var first = arg[0];
                            result = first == null || arg.Skip(1).All(op => op != null && first.CompareTo(op) < 0);
                        }
                        break;
                    }
                case OperationKind.Equal:
                    {
                        var operands = GetOperands(true).ToArray();
                        result = operands.Length == 0 || operands.All(op => op == operands[0] || (op != null && op.Equals(operands[0])));
                        break;
                    }
                case OperationKind.Substract:
                    {
                        var arg = GetOperands(true, 0d, typeof(double)).Cast<double>().ToArray();
                        if (arg.Length == 0)
                        {
                            result = 0;
                        }
                        else if (arg.Length == 1)
                        {
                            result = -arg[0];
                        }
                        else
                        {
                            var first = arg[0];
                            for (int i = 1; i < arg.Length; ++i)
                            {
                                first -= arg[i];
                            }

                            result = first;
                        }
                        break;
                    }
                case OperationKind.Multiply:
                    {
                        result = GetOperands(true, 0d, typeof(double)).Cast<double>().Aggregate(1d, (current, operand) => current * operand);
                        break;
                    }
                case OperationKind.Add:
                    {
                        result = GetOperands(true, 0d, typeof(double)).Cast<double>().Sum();
                        break;
                    }
                case OperationKind.Or:
                    {
                        result = GetOperands(true, false, typeof(bool)).Cast<bool>().Aggregate(false, (current, operand) => current || operand);
                        break;
                    }
                case OperationKind.And:
                    {
                        result = GetOperands(true, false, typeof(bool)).Cast<bool>().Aggregate(true, (current, operand) => current && operand);
                        break;
                    }
                case OperationKind.Not:
                    {
                        result = !GetOperands(true, false, typeof(bool)).Cast<bool>().First();
                        break;
                    }
                case OperationKind.Format:
                    {
                        var operand = GetOperands(false).ToArray();
                        if (StringFormat != null)
                        {
                            result = string.Format(CultureInfo.CurrentUICulture, StringFormat, operand);
                        }
                        else
                            result = operand;
                        break;
                    }
                case OperationKind.AsEnumerable:
                    {

                        result = GetOperands(false).ToArray();
                        break;
                    }
                default:
                    throw new InvalidOperationException("Invalid operation kind");
            }

            SetResult(result);
        }

        private static void OnResultChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((Expression)d).OnResultChanged();
        }

        private static void OnSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((Expression)d).UpdateSource(e.OldValue as FrameworkElement, e.NewValue as FrameworkElement);
        }

        private void Unbind(FrameworkElement source)
        {
            _bound = false;
            Detach(source);

            int idx = 0;
            if (Operands != null)
            {
                foreach (var op in Operands)
                {
                    if (op is Binding || op is Expr)
                    {
                        var p = GetProperty(idx);

                        idx = idx + 1;
                        ClearValue(p);

                        var b = op as Expr;
                        if (b != null)
                        {
                            b.Binding.Unbind();
                            b.Target = null;
                        }

                    }
                }
            }
        }

        private Binding UpdateBinding(Binding binding)
        {
            var source = Source;
            if (source == this)
                return binding;

            return BindingUtils.UpdateBindingSource(source, binding);
        }

        private void OnResultChanged()
        {
            if (!_updatingResult)
            {
                if (FailIfSetExternally)
                    throw new InvalidOperationException("Result cannot be updated externally.");
            }
        }

        private void UpdateSource(FrameworkElement oldValue, FrameworkElement newValue)
        {
            if (oldValue != null)
            {
                Unbind(oldValue);
                oldValue.Loaded -= OnTargetLoaded;
                oldValue.Unloaded -= OnTargetUnloaded;
            }

            if (newValue != null)
            {
                newValue.Loaded += OnTargetLoaded;
                newValue.Unloaded += OnTargetUnloaded;
                if (!HasVisualTreeDependencies && newValue != this)
                    Bind();
            }
        }

        private void OnTargetLoaded(object sender, RoutedEventArgs e)
        {
            Bind();
        }

        private void OnTargetUnloaded(object sender, RoutedEventArgs e)
        {
            Unbind();
        }

        private void Attach(FrameworkElement element)
        {
            DataContext = element.DataContext;
            element.DataContextChanged += OnElementDataContextChanged;
        }

        private void Detach(FrameworkElement element)
        {
            DataContext = null;
            element.DataContextChanged -= OnElementDataContextChanged;
        }

        private static void OperandChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ((Expression)sender).Update();
        }

        private static DependencyProperty GetProperty(int index)
        {
            if (index > _Properties.Count)
                throw new ArgumentException("Not enough properties", "index");

            if (index < _Properties.Count)
                return _Properties[index];

            var prop = DependencyProperty.RegisterAttached(index.ToString(CultureInfo.InvariantCulture), typeof(object), typeof(Expression), new PropertyMetadata(null, OperandChanged));
            _Properties.Add(prop);
            return prop;
        }

        private IEnumerable<object> GetOperands(bool coerce, object defaultValue = null, System.Type coerceType = null)
        {
            int idx = 0;
            if (Operands != null)
            {
                foreach (var operand in Operands)
                {
                    object op;
                    if (operand is Binding || operand is Expr)
                    {
                        var p = GetProperty(idx);

                        idx = idx + 1;
                        op = GetValue(p);
                    }
                    else
                    {
                        op = operand;
                    }

                    if (op == null)
                        op = defaultValue;
                    if (op != null && coerce)
                    {
                        if (coerceType == null)
                        {
                            coerceType = op.GetType();
                        }
                        else
                            op = Convert.ChangeType(op, coerceType, CultureInfo.InvariantCulture);
                    }

                    yield return op;
                }
            }
        }

        private void OnElementDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            this.DataContext = e.NewValue;
        }
    }
}
