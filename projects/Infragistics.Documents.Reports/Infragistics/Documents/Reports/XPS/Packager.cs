/*
 * Writes a ZIP archive to a caller's stream, with each entry compressed by deflate. Each AddItem
 * call computes a CRC-32 with the shared Checksum, compresses the data in memory, and writes a
 * local header followed by the name and the compressed bytes. It also keeps an Item record of the
 * entry's sizes, checksum, timestamp and header offset. Seal later writes a central directory
 * entry for each Item and then the end record, so all AddItem calls must come before a single
 * Seal. Integers are written little-endian through WriteUShort and WriteUInt.
 */
using System;
using System.IO;
using System.IO.Compression;
using Infragistics.Documents.Reports.Utils;
using System.Collections.Generic;

namespace Infragistics.Documents.Reports.XPS
{
    internal class Packager
    {
        public Packager(Stream stream)
        {
            if (null == stream)
            {
                throw new ArgumentNullException("stream");
            }

            _stream   = stream;
            _items    = new List<Item>();
            _checksum = new Checksum();
        }

        /// <summary>
        /// Output target; headers, names and compressed data are appended here in the order they
        /// are written.
        /// </summary>
        private Stream _stream;
        /// <summary>
        /// One instance is reused for every entry, and AddItem resets it before each item so no
        /// checksum carries over to the next.
        /// </summary>
        private Checksum _checksum;

        /// <summary>
        /// Appends one entry. The data is read from its start whatever its current Position, and
        /// the name is encoded as ASCII.
        /// </summary>
        public void AddItem(string name, Stream data)
        {
            if (null == name)
            {
                throw new ArgumentNullException("name");
            }

            if (null == data)
            {
                throw new ArgumentNullException("data");
            }

            // Update reads from the current position to the end, so rewinding here makes the CRC
            // cover the whole stream.
            data.Position = 0;

            this._checksum.Reset();
            this._checksum.Update(data);

            MemoryStream compressed = new MemoryStream();
            Byte[] bytes = new Byte[(Int32)data.Length];

            // Disposing the DeflateStream flushes its final block and closes compressed; ToArray
            // still works on a closed MemoryStream, so the bytes taken afterwards are complete.
            using(DeflateStream stream = new DeflateStream(compressed, CompressionMode.Compress))
            {
                // The checksum pass left data at its end, so it is rewound again before copying.
                data.Position = 0;
                data.Read(bytes, 0, bytes.Length);
                stream.Write(bytes, 0, bytes.Length);
            }

            // NOTE: We just need to be sure to call MemoryStream.ToArray AFTER
            // NOTE: the DeflateStream is disposed.
            bytes = compressed.ToArray();
            compressed = null;

            Item item = new Item();
            item.Name           = name;
            item.Size           = (UInt32)data.Length;
            item.CompressedSize = (UInt32)bytes.Length;
            item.Checksum       = this._checksum.Value;
            item.DateTime       = PackDateTime(DateTime.Now);
            // Where this item's local header starts: zero for the first item, then the stream
            // position after the previous item.
            item.Offset         = this._offset;

            this._items.Add(item);

            // Local header: signature, version needed, flags, method 8 (deflate), packed time and
            // date, CRC, compressed size, uncompressed size, name length and extra length. The
            // signature 0x04034B50 goes out as bytes 50 4B 03 04.
            this.WriteUInt(StreamLocalHeader);
            this.WriteUShort(Version);
            this.WriteUShort(0); // NOTE: General purpose bit flag: 0
            this.WriteUShort(8); // NOTE: Compression method:       8

            this.WriteUInt(item.DateTime);
            this.WriteUInt(item.Checksum);
            this.WriteUInt(item.CompressedSize);
            this.WriteUInt(item.Size);

            Byte[] nameBytes = EncodingProxy.ASCII.GetBytes(item.Name);            
            this.WriteUShort((UInt16)nameBytes.Length);
            this.WriteUShort(0); // NOTE: Local extra field length.

            this._stream.Write(nameBytes, 0, nameBytes.Length);
            this._stream.Write(bytes,     0, bytes.Length);

            // After the last item this is where the central directory begins, which Seal uses for
            // its size and offset fields.
            this._offset = (UInt32)this._stream.Position;
        }

        /// <summary>
        /// Packs a DOS timestamp: years since 1980 in the top 7 bits, then month, day, hour and
        /// minute, and halved seconds in the low 5 bits. For 10:30:44 the low half is 10&lt;&lt;11
        /// | 30&lt;&lt;5 | 22 = 0x53D6, so odd seconds round down. Time sits in the low 16 bits and
        /// date in the high 16 bits, which matches the time-then-date field order when written
        /// little-endian.
        /// </summary>
        private static UInt32 PackDateTime(DateTime value)
        {
            return (UInt32)(((value.Year - 1980) & 0x7F) << 25 | value.Month << 21 | value.Day << 16 | value.Hour << 11 | value.Minute << 5 | value.Second >> 1);
        }

        /// <summary>
        /// Per-entry values captured by AddItem and replayed by Seal in the central directory.
        /// </summary>
        private class Item
        {
            private String _name;
            private UInt32 _size;
            private UInt32 _compressedSize;
            private UInt32 _checksum;            
            private UInt32 _dateTime;
            private UInt32 _offset;

            public UInt32 Checksum
            {
                get { return this._checksum; }
                set { this._checksum = value; }
            }

            public UInt32 CompressedSize
            {
                get { return this._compressedSize; }
                set { this._compressedSize = value; }
            }

            public UInt32 DateTime
            {
                get { return this._dateTime; }
                set { this._dateTime = value; }
            }

            public String Name
            {
                get { return this._name; }
                set { this._name = value; }
            }

			public UInt32 Offset
			{
				get { return this._offset; }
				set { this._offset = value; }
			}

            public UInt32 Size
            {
                get { return this._size; }
                set { this._size = value; }
            }
        }

        /// <summary>
        /// Table-driven CRC-32 using the reflected polynomial 0xEDB88320, the checksum ZIP headers
        /// carry.
        /// </summary>
        private class Checksum
        {
            private static UInt32 Seed;
            private static UInt32[] Table;

            /// <summary>
            /// Builds the 256-entry table: each byte value is shifted right eight times, XORing in
            /// the polynomial whenever the dropped low bit is 1.
            /// </summary>
            static Checksum()
            {
                Seed = 0xFFFFFFFF;
                Table = new UInt32[256];

                for(UInt32 n = 0; n < 0x100; n++)
                {
                    UInt32 value = n;

                    for(Int32 k = 0; k < 8; k++)
                    {
                        if(1 == (value & 1))
                        {
                            // The masks leave value shifted right by one with a zero top bit, the
                            // same as value >> 1 on an unsigned int.
                            value = ((value & 0xFFFFFFFE) >> 1 & 0x7FFFFFFF) ^ 0xEDB88320;
                        }
                        else
                        {
                            value = ((value & 0xFFFFFFFE) >> 1 & 0x7FFFFFFF);
                        }
                    }

                    Table[n] = value;
                }
            }

            private UInt32 _value;

            public UInt32 Value
            {
                get { return this._value; }
            }

            /// <summary>
            /// Zero here becomes the 0xFFFFFFFF starting register once Update XORs in Seed.
            /// </summary>
            public void Reset()
            {
                this._value = 0;
            }

            /// <summary>
            /// Consumes the stream from its current position to Length and leaves it at the end.
            /// The value is inverted on entry and on exit, so calling Reset first yields a plain
            /// CRC-32 of those bytes.
            /// </summary>
            public void Update(Stream stream)
            {
                this._value = this._value ^ Seed;

                Int64 i = stream.Position;
                Int64 n = stream.Length;
                
                while(i < n)
                {
                    Byte b = (Byte)stream.ReadByte();
                    // Each byte selects a table entry by the low byte of value XOR b, and the
                    // remaining 24 bits shift down.
                    this._value = Table[(this._value ^ b) & 0xFF] ^ this._value >> 8;
                    i++;
                }

                this._value = this._value ^ Seed;
            }
        }

        private UInt32       _offset;
        private List<Item>   _items;
        private const UInt32 StreamLocalHeader = 0x04034B50;
        private const UInt32 StreamCentralDirectory = 0x02014B50;
        private const UInt32 EndOfCentralDirectory = 0x06054B50;
        private const UInt16 Version = 20;

        /// <summary>
        /// Must run once, after the last AddItem; it writes only directory records and no entry
        /// data.
        /// </summary>
        public void Seal()
        {
            foreach(Item item in this._items)
            {
                // Central entry: signature, version made by and needed (both 20), then the same
                // flags, method, time, CRC and sizes as the local header. After that come zero
                // extra, comment, disk and attribute fields, the local header offset, and the
                // name.
                this.WriteUInt(StreamCentralDirectory);
                this.WriteUShort(Version);
                this.WriteUShort(Version);
                this.WriteUShort(0); // NOTE: General purpose bit flag: 0
                this.WriteUShort(8); // NOTE: Compression method:       8

                this.WriteUInt(item.DateTime);
                this.WriteUInt(item.Checksum);
                this.WriteUInt(item.CompressedSize);
                this.WriteUInt(item.Size);

                Byte[] bytes = EncodingProxy.ASCII.GetBytes(item.Name);
                this.WriteUShort((UInt16)bytes.Length);
                this.WriteUShort(0); // NOTE: Extra length:       0
                this.WriteUShort(0); // NOTE: Comment length:     0
                this.WriteUShort(0); // NOTE: Disk encoded in:    0
                this.WriteUShort(0); // NOTE: Internal file attr: 0
                this.WriteUInt(0);   // NOTE: External file attr: 0
                this.WriteUInt(item.Offset);
                this._stream.Write(bytes, 0, bytes.Length);
            }

            // _offset still holds the central directory start, so this difference is the
            // directory's byte length.
            UInt32 size = (UInt32)(this._stream.Position - this._offset);

            // End record: both disk numbers zero, entry counts on this disk and in total (cast to
            // UInt16), directory size, directory offset, and a zero comment length.
            this.WriteUInt(EndOfCentralDirectory);
            this.WriteUShort(0);
            this.WriteUShort(0);
            this.WriteUShort((UInt16)this._items.Count);
            this.WriteUShort((UInt16)this._items.Count);
            this.WriteUInt(size);

            this.WriteUInt(this._offset);
            this.WriteUShort(0);
        }

        /// <summary>
        /// Low byte first, so 0x0014 is written as 14 00.
        /// </summary>
        public void WriteUShort(UInt16 value)
        {
            Byte b1 = (Byte)(value & 0xFF);
            Byte b2 = (Byte)(value >> 8);
            this._stream.WriteByte(b1);
            this._stream.WriteByte(b2);
        }

        /// <summary>
        /// Lowest byte first, the little-endian order ZIP uses for all integer fields.
        /// </summary>
        private void WriteUInt(UInt32 value)
        {
            Byte b1 = (Byte)(value & 0xFF);
            Byte b2 = (Byte)(value >> 8);
            Byte b3 = (Byte)(value >> 16);
            Byte b4 = (Byte)(value >> 24);

            this._stream.WriteByte(b1);
            this._stream.WriteByte(b2);
            this._stream.WriteByte(b3);
            this._stream.WriteByte(b4);
        }
    }
}
