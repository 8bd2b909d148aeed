/*
 * Reads an XMLA Error element into an Error, copying its ErrorCode, Description, Source, HelpFile
 * and Severity attributes as text.
 */
using System;
using System.Xml.Linq;

namespace Infragistics.Olap.Xmla.Core.Serializer
{
	internal class ErrorXmlTypeSerializer : IXmlTypeSerializer<Error>
	{
		public Error Deserialize(XNode node)
		{
			var error = new Error();

			// Unlike the other serializers, this one has no node type check, so a non-element node
			// makes this cast throw.
			XElement xerr = (XElement)node;

			error.ErrorCode = SerializerUtils.GetText(xerr.Attribute(XName.Get("ErrorCode")));
			error.Description = SerializerUtils.GetText(xerr.Attribute(XName.Get("Description")));
			error.Source = SerializerUtils.GetText(xerr.Attribute(XName.Get("Source")));
			error.HelpFile = SerializerUtils.GetText(xerr.Attribute(XName.Get("HelpFile")));
			error.Severity = SerializerUtils.GetText(xerr.Attribute(XName.Get("Severity")));

			return error;
		}
	}
}
