/*
 * Maps a Balsamiq list-box border style to a border thickness: "none" gives 0 and "square" gives
 * 1. Any other value throws ArgumentException, so callers must pass only these two. The target
 * must be a ListBox.
 */
using System;
using System.Windows;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
    internal class ListBoxBorderStyleConverter : BalsamiqPropertyConverter
    {
        public override void ConvertAndAssign(Control targetObject, object value)
        {
            string borderStyle = value.ToString();
            ListBox listBox = targetObject as ListBox;

            switch (borderStyle)
            {
                case "none":
                    listBox.BorderThickness = new Thickness(0);
                    break;
                case "square":
                    listBox.BorderThickness = new Thickness(1);
                    break;
                default:
                    throw new ArgumentException("borderStyle : " + borderStyle);
            }
        }
    }
}
