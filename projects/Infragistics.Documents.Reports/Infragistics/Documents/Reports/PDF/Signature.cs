/*
 * Signing spans two calls in a fixed order. Write emits the dictionary with a fixed-width blank
 * ByteRange and a Contents string of zeros, recording their byte offsets from writer.Counter.
 * Apply runs only after the whole file sits in the writer's MemoryStream, because the ranges
 * depend on the final length. It overwrites those placeholders in place, so no other byte moves
 * and the offsets stay valid.
 */
using System;
using System.IO;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using Infragistics.Documents.Reports.PDF.Atoms;
using String = Infragistics.Documents.Reports.PDF.Atoms.String;

namespace Infragistics.Documents.Reports.PDF
{
	/// <summary>
	/// The signature dictionary of a signed document. It is written with placeholders for the
	/// byte range and the contents; once the whole file is in memory, Apply signs every byte but
	/// the contents (a detached PKCS #7 signature) and stamps both placeholders.
	/// </summary>
	internal class Signature : Object
	{
		/// <summary>
		/// Room for the signature in bytes; the placeholder holds twice as many hex digits plus two
		/// angle brackets, 16386 characters in all.
		/// </summary>
		private const int ContentsLength = 8192;
		/// <summary>
		/// Width of the ByteRange placeholder including its brackets; Apply pads the real range to
		/// exactly this width.
		/// </summary>
		private const int RangeLength = 40;

		private X509Certificate2 _certificate;
		private string _reason, _location, _contactInfo;
		private int _rangeOffset, _contentsOffset;

		public Signature(X509Certificate2 certificate, string reason, string location, string contactInfo)
		{
			if (certificate == null) throw new ArgumentNullException("certificate");
			_certificate = certificate;
			_reason = reason;
			_location = location;
			_contactInfo = contactInfo;
		}

		public override void Write(Writer writer)
		{
			writer.Write(_id);
			writer.Write(" 0 obj");
			writer.Write((byte)10);
			writer.Write("<< /Type /Sig /Filter /Adobe.PPKLite /SubFilter /adbe.pkcs7.detached");
			writer.Write(" /M ");
			new Date(DateTime.Now).Write(writer);
			WriteEntry(writer, "Name", _certificate.GetNameInfo(X509NameType.SimpleName, false));
			WriteEntry(writer, "Reason", _reason);
			WriteEntry(writer, "Location", _location);
			WriteEntry(writer, "ContactInfo", _contactInfo);
			writer.Write(" /ByteRange ");
			// The offset of the opening bracket, valid only if Counter equals the byte position in
			// the final stream.
			_rangeOffset = writer.Counter;
			writer.Write("[" + new string(' ', RangeLength - 2) + "]");
			writer.Write(" /Contents ");
			_contentsOffset = writer.Counter;
			writer.Write("<" + new string('0', ContentsLength * 2) + ">");
			writer.Write(" >>");
			writer.Write((byte)10);
			writer.Write("endobj");
			writer.Write((byte)10);
		}

		private static void WriteEntry(Writer writer, string key, string value)
		{
			// Null or empty values leave the entry out entirely.
			if (string.IsNullOrEmpty(value)) return;
			writer.Write(" /" + key + " ");
			new String(value).Write(writer);
		}

		/// <summary>
		/// Signs the finished document held in the writer's memory stream and stamps the signature.
		/// </summary>
		public void Apply(Writer writer)
		{
			MemoryStream stream = (MemoryStream)writer.Stream;
			byte[] data = stream.ToArray();
			// contentsEnd is one past the closing '>': with _contentsOffset 1000 it is 1000 +
			// 16384 + 2 = 17386, and a 20000-byte file gives [0 1000 17386 2614].
			int contentsEnd = _contentsOffset + ContentsLength * 2 + 2;
			string range = string.Format("[0 {0} {1} {2}]", _contentsOffset, contentsEnd, data.Length - contentsEnd);
			Stamp(stream, _rangeOffset, range.PadRight(RangeLength));

			// The array is read again after stamping, so the signed bytes include the final
			// ByteRange text.
			data = stream.ToArray();
			// The signed copy is the file minus the Contents string and its brackets, with the two
			// ranges joined end to end.
			byte[] signed = new byte[data.Length - (contentsEnd - _contentsOffset)];
			Buffer.BlockCopy(data, 0, signed, 0, _contentsOffset);
			Buffer.BlockCopy(data, contentsEnd, signed, _contentsOffset, data.Length - contentsEnd);

			// true makes the signature detached, so the encoded CMS does not carry the signed
			// bytes.
			SignedCms cms = new SignedCms(new ContentInfo(signed), true);
			cms.ComputeSignature(new CmsSigner(_certificate));
			byte[] signature = cms.Encode();
			if (signature.Length > ContentsLength)
				throw new InvalidOperationException("The signature does not fit its placeholder.");
			// Each byte becomes two hex digits written just after the '<'; a shorter signature
			// leaves the remaining zeros as padding.
			Stamp(stream, _contentsOffset + 1, BitConverter.ToString(signature).Replace("-", ""));
		}

		private static void Stamp(MemoryStream stream, int offset, string text)
		{
			// One byte is written per char, so only ASCII text stamps correctly, and the stream
			// position is left where writing stopped.
			stream.Position = offset;
			foreach (char ch in text)
				stream.WriteByte((byte)ch);
		}
	}
}
