using System;

using Bound = Infragistics.Documents.Reports.PDF.Atoms.Bound;
using Name = Infragistics.Documents.Reports.PDF.Atoms.Name;
using Dictionary = Infragistics.Documents.Reports.PDF.Atoms.Dictionary;
using Integer = Infragistics.Documents.Reports.PDF.Atoms.Integer;
using Literal = Infragistics.Documents.Reports.PDF.Atoms.Literal;
using Flags = Infragistics.Documents.Reports.PDF.Atoms.Flags;

namespace Infragistics.Documents.Reports.PDF
{
	/// <summary>
	/// Summary description for Encrypt.
	/// </summary>
	internal class Encrypt : PDF.Object
	{
        /// <summary>
        /// The 32-byte padding string used by the standard security handler; its bytes must stay
        /// exactly as they are.
        /// </summary>
        private static byte[] Padding = new byte[] {
            0x28, 0xBF, 0x4E, 0x5E, 0x4E, 0x75, 0x8A, 0x41, 0x64, 0x00, 0x4E, 0x56,
            0xFF, 0xFA, 0x01, 0x08, 0x2E, 0x2E, 0x00, 0xB6, 0xD0, 0x68, 0x3E, 0x80,
            0x2F, 0x0C, 0xA9, 0xFE, 0x64, 0x53, 0x69, 0x7A 
            };

        #region Instance ariables
        private string m_owner;
        private string m_user;
        #endregion

        #region Constructors
        /// <summary>
        /// Constructs new Encrypt object
        /// </summary>
        /// <param name="owner">owner password</param>
        /// <param name="user">user's password</param>
		public Encrypt(string owner, string user)
        {
            m_owner = owner;
            m_user = user;
        }
		#endregion

		public override void Write(Writer writer)
		{
			writer.Write(_id);
			writer.Write(" 0 obj");
			writer.Write(Constants.LF);

            Dictionary dict = new Dictionary();
            dict.WrapBound = Bound.BracketBound;
            dict.Add(new Name("Filter"), new Name("Standard"));
            // Length is in bits, here 128; the AES crypt filter below gives the same size in
            // bytes, 16.
            dict.Add(new Name("Length"), new Integer(128));

            //V 2 specifies an encryption algorithm that supports key lengths greater than 40 bits.
            //It is a recommendation only. Conforming readers are required to support all longer lengths 
            //provided in the Length entry of the encryption dictionary. The value of this key shall be a 
            //multiple of 8, with a range of 40 through 256.

            if (_document.Cipher == CipherType.Default)
            {
                // Revision 3 with version 2 selects the RC4 handler; any other cipher gets
                // revision 4 and version 4 with a crypt filter.
                dict.Add(new Name("R"), new Integer(3));
                dict.Add(new Name("V"), new Integer(2));
            }
            else
            {
                dict.Add(new Name("R"), new Integer(4));
                dict.Add(new Name("V"), new Integer(4));

                Dictionary cfm = new Dictionary();
                cfm.Add(new Name("Type"), new Name("CryptFilter"));
                cfm.Add(new Name("AuthEvent"), new Name("DocOpen"));
                cfm.Add(new Name("CFM"), new Name("AESV2"));
                cfm.Add(new Name("Length"), new Integer(128 / 8));

                Dictionary cf = new Dictionary();
                cf.Add(new Name("StdCF"), cfm);

                dict.Add(new Name("CF"), cf);
                // Strings and streams both use the StdCF filter, so every encrypted object is
                // handled by the AESV2 method.
                dict.Add(new Name("StrF"), new Name("StdCF"));
                dict.Add(new Name("StmF"), new Name("StdCF"));
            }

            //Specifies which operations shall be permitted when the document is 
            //opened with user access and fully protected (Encrypted).

            //If the low order 2 bits of this number are 0, the application shall ignore 
            //this field; otherwise, it shall behave as follows, ignoring any reserved 
            //bit positions (bits 1, 2, and 7-32):

            //Bit 1 Reserved; must be 0
            //Bit 2 Reserved; must be 0
            //Bit 3 Print. Permits printing
            //Bit 4 Modify. Permits modification of the document’s contents by operations other than 
            //those controlled by bits 6, 9, and 11.
            //Bit 5 Copy/Extract. Permits text and graphics to be copied and extracted.
            //Bit 6 Add/Modify. Permits add or modify text annotations and fill in interactive form fields, 
            //including signature fields.
            //Bit 7 Reserved; must be 0
            //Bit 8 Reserved; must be 0
            //Bit 9 Fill in. Permits filling in the interactive form fields, including signature fields.
            //Bit 10 Extract. Permits text and graphics to be copied and extracted for accessibility purposes.
            //Bit 11 Assemble. Permits document to be assembled.
            //Bit 12 Print high-quality. Permits high quality printing.
            //Bits 13-32 Reserved; must be 1

            //The PDF specification requires the high order bits to be set to 1. Additionally,
            //bits 1 and 2 are reserved and must be 0.

            uint mask = 0xFFFFF0C0;
            // Starting from 0xFFFFF0C0, bits 1-2 are clear, bits 7-8 and 13-32 are set, and each
            // permission ORs in its own bits; for example Print alone gives 0xFFFFF8C4.
            if (_document.Permissions.Print)
            {
                mask |= 4; //Bit 3
                mask |= 0x800; //Bit 12
            }

            // Modify also grants bit 6, so Add has no extra effect once Modify is set.
            if (_document.Permissions.Modify)
            {
                mask |= 8; //Bit 4
                mask |= 32; //Bit 6
                mask |= 256; //Bit 9
                mask |= 1024; //Bit 11
            }

            if (_document.Permissions.Copy)
            {
                mask |= 0x10; //Bit 5
                mask |= 0x200; //Bit 10
            }

            if (_document.Permissions.Add)
            {
                mask |= 0x20; //Bit 6
            }

            // The cast keeps the bit pattern, so the value written is negative; for example
            // 0xFFFFF0C0 is written as -3904.
            dict.Add(new Name("P"), new Integer((int)mask));

            Encryptor enc = writer.Encryptor;
            // O and U are written only when the writer has an encryptor, so they must be computed
            // before Write is called.
            if (enc != null)
            {
                dict.Add(new Name("O"), new Literal(enc.OwnerKey));
                dict.Add(new Name("U"), new Literal(enc.UserKey));
            }

            dict.Write(writer);
            writer.Write(Constants.LF);
            writer.Write("endobj");
            writer.Write(Constants.LF);
        }
	}
}
