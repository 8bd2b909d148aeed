using System;

using System.CodeDom.Compiler;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Expressions.Language;
using Infragistics.Models.Injection;

using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Serialization;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Operations;
using Infragistics.Prototypes.Model.Views.Primitives;
using Infragistics.Prototypes.Model.Views.Styling;

namespace Infragistics.Prototypes.IOS.Model
{

    /// <summary>
    /// Provides a data type instance for the <see cref="DatePickerFormat" /> enumeration.
    /// </summary>
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public static class DatePickerFormatDataType
    {
        /// <summary>
        /// Provides a <see cref="DataType" /> instance for the <see cref="DatePickerFormat" /> enumeration.
        /// </summary>
        public static readonly DataEnumType Instance =
            new DataEnumType("Infragistics.Prototypes.IOS.Model", "DatePickerFormat", typeof(DatePickerFormat), t => DatePickerFormat.DateTime, false);

        static DatePickerFormatDataType()
        {
            Instance.Values.Capacity = 3;
		
            Instance.Values.Add(new DataEnumValue("DateTime", 0));
            Instance.Values.Add(new DataEnumValue("Date", 1));
            Instance.Values.Add(new DataEnumValue("Time", 2));
        }
    }
}
