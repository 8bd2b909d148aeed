/*
 * Connects focus events of WatermarkedTextBox and PasswordBox controls to an action invoker, and
 * registers the BindingsIOS7 data type. Each Add method subscribes the invoker's Raise to GotFocus
 * or LostFocus, and its Remove partner unsubscribes it; the Second variants do the same for a
 * second text box. Removal works because a new RoutedEventHandler over the same invoker's Raise
 * compares equal to the one added, so each pair must be called with the same invoker.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Bindings;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Controls;

namespace Infragistics.Prototypes.IOS.Design
{
    public static partial class BindingsIOS7
    {
        private static void AddWatermarkedTextBoxGotFocus(WatermarkedTextBox textBox, IActionInvoker invoker)
        {
            // Calling Add twice subscribes Raise twice, and each Remove call detaches only one of
            // those subscriptions.
            textBox.GotFocus += new RoutedEventHandler(invoker.Raise);
        }

        private static void RemoveWatermarkedTextBoxGotFocus(WatermarkedTextBox textBox, IActionInvoker invoker)
        {
            // With a different invoker instance the delegates do not match, and -= leaves the
            // existing handler attached without any error.
            textBox.GotFocus -= new RoutedEventHandler(invoker.Raise);
        }

        private static void AddWatermarkedTextBoxLostFocus(WatermarkedTextBox textBox, IActionInvoker invoker)
        {
            textBox.LostFocus += new RoutedEventHandler(invoker.Raise);
        }

        private static void RemoveWatermarkedTextBoxLostFocus(WatermarkedTextBox textBox, IActionInvoker invoker)
        {
            textBox.LostFocus -= new RoutedEventHandler(invoker.Raise);
        }

        private static void AddPasswordBoxGotFocus(PasswordBox passwordBox, IActionInvoker invoker)
        {
            passwordBox.GotFocus += new RoutedEventHandler(invoker.Raise);
        }

        private static void RemovePasswordBoxGotFocus(PasswordBox passwordBox, IActionInvoker invoker)
        {
            passwordBox.GotFocus -= new RoutedEventHandler(invoker.Raise);
        }

        private static void AddPasswordBoxLostFocus(PasswordBox passwordBox, IActionInvoker invoker)
        {
            passwordBox.LostFocus += new RoutedEventHandler(invoker.Raise);
        }

        private static void RemovePasswordBoxLostFocus(PasswordBox passwordBox, IActionInvoker invoker)
        {
            passwordBox.LostFocus -= new RoutedEventHandler(invoker.Raise);
        }

        private static void AddSecondWatermarkedTextBoxGotFocus(WatermarkedTextBox textBox, IActionInvoker invoker)
        {
            textBox.GotFocus += new RoutedEventHandler(invoker.Raise);
        }

        private static void RemoveSecondWatermarkedTextBoxGotFocus(WatermarkedTextBox textBox, IActionInvoker invoker)
        {
            textBox.GotFocus -= new RoutedEventHandler(invoker.Raise);
        }

        private static void AddSecondWatermarkedTextBoxLostFocus(WatermarkedTextBox textBox, IActionInvoker invoker)
        {
            textBox.LostFocus += new RoutedEventHandler(invoker.Raise);
        }

        private static void RemoveSecondWatermarkedTextBoxLostFocus(WatermarkedTextBox textBox, IActionInvoker invoker)
        {
            textBox.LostFocus -= new RoutedEventHandler(invoker.Raise);
        }

        /// <summary>
        /// Built once when the class is initialized. Its member list comes from LoadTypeMembers, it
        /// names no base interfaces or serializer, and instance creation is routed to
        /// DataObjectImpl.ThrowCreateInstanceNotSupported.
        /// </summary>
        public static readonly DataType DataTypeInstance = new DataType(
            "Infragistics.Prototypes.IOS.Design",
            "BindingsIOS7",
            DataTypeKind.Bindings,
            typeof(BindingsIOS7),
            typeof(DataObject),
            (Type[])null,
            new Func<DataType, object>(DataObjectImpl.ThrowCreateInstanceNotSupported),
            new Action<DataType, DataCollection<DataMember>>(LoadTypeMembers),
            (DataSerializer)null);
    }
}
