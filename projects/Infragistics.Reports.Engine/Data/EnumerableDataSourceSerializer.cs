/*
 * Serialize walks the data source's records, writes each as a Record element with one child per
 * non-null field, and collects each field's runtime type. The result is a Fields header listing
 * names and type names, followed by the records, written unformatted to the stream. Deserialize
 * reads the header back, resolves each type name (string when it can't be resolved), builds a
 * record type with one property per field, and fills a typed list from the Record elements. Both
 * directions use the invariant culture, so values round-trip the same way on any machine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Infragistics.Reports.Engine.Data
{
    /// <summary>
    /// Writes the required fields of a data source's records as XML, and reads them back as records of a type built at
    /// run time with one property per field. Records of a basic type (numbers, strings, dates) travel as the Data field
    /// of a <see cref="BasicTypeWrapper"/>.
    /// </summary>
    internal class EnumerableDataSourceSerializer : IDataSerializer
    {
        private const string BasicTypeField = "Data";

        public void Serialize(Stream targetStream, IReportDataSource reportDataSource, ICollection<string> requiredFields)
        {
            var types = new DataItemTypeInfo();
            var records = new XElement("Records");
            foreach (var record in reportDataSource.GetRecordsList().Cast<object>())
            {
                var element = records.AddElement("Record");
                // A null record counts as basic; its value is then null, so it becomes an empty
                // Record element.
                var isBasic = record == null || IsBasicType(record.GetType());
                // Distinct writes a field named twice in requiredFields only once per record.
                foreach (var field in isBasic ? new[] { BasicTypeField } : requiredFields.Distinct())
                {
                    var value = isBasic ? record : GetValue(record, field);
                    if (value != null)
                    {
                        // Types come from the values actually seen, so a field that is null in
                        // every record never appears in the Fields header.
                        types.AddFieldType(field, value.GetType());
                        // Invariant formatting writes 1.5 as "1.5" on every machine, never "1,5".
                        element.AddElement(field).Value = Convert.ToString(value, CultureInfo.InvariantCulture);
                    }
                }
            }

            var root = new XElement("DataSource");
            var fields = root.AddElement("Fields");
            foreach (var field in types.FieldTypes)
            {
                fields.Add(new XElement("Field", new XAttribute("Name", field.Key), new XAttribute("Type", field.Value.FullName)));
            }

            root.Add(records);
            // The writer is not disposed, so targetStream stays open for the caller; the Flush is
            // what pushes the text into it.
            var writer = new StreamWriter(targetStream);
            writer.Write(root.ToString(SaveOptions.DisableFormatting));
            writer.Flush();
        }

        public IEnumerable Deserialize(Stream serializedData)
        {
            var root = XElement.Parse(new StreamReader(serializedData).ReadToEnd());
            var types = new DataItemTypeInfo();
            foreach (var field in root.Element("Fields").Elements("Field"))
            {
                // The type is stored by FullName without an assembly, which Type.GetType resolves
                // for core types such as "System.Int32". A name it can't resolve gives null, and
                // the field becomes string.
                types.AddFieldType((string)field.Attribute("Name"), Type.GetType((string)field.Attribute("Type")) ?? typeof(string));
            }

            var builder = DynamicDataTypeHelper.GenerateDynamicDataTypeBuilder();
            foreach (var field in types.FieldTypes)
            {
                DynamicDataTypeHelper.GenerateDynamicProperty(builder, field.Key, field.Value);
            }

            types.DataItemType = builder.CreateType();
            var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(types.DataItemType));
            // A field missing from a Record element because it was null leaves that property at
            // its default.
            foreach (var element in root.Element("Records").Elements("Record"))
            {
                var record = Activator.CreateInstance(types.DataItemType);
                foreach (var value in element.Elements())
                {
                    var type = types.GetFieldType(value.Name.LocalName);
                    // The stored text is converted back to the field's type invariantly; for
                    // example, "1.5" with System.Double gives 1.5.
                    types.DataItemType.GetProperty(value.Name.LocalName).SetValue(record, Convert.ChangeType(value.Value, type, CultureInfo.InvariantCulture), null);
                }

                list.Add(record);
            }

            return list;
        }

        private static bool IsBasicType(Type type)
        {
            // Primitives such as int, bool and char qualify, along with string, decimal and
            // DateTime; Guid and enums do not, so they go through the field path.
            return type.IsPrimitive || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime);
        }

        private static object GetValue(object record, string field)
        {
            // A public property is tried first, then a public field; when neither exists the value
            // is null and the field is left out of the record.
            var property = record.GetType().GetProperty(field);
            if (property != null)
            {
                return property.GetValue(record, null);
            }

            var member = record.GetType().GetField(field);
            return member == null ? null : member.GetValue(record);
        }
    }
}
