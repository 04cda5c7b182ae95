// Replacement of the msgpack library that BoxingPacker came with (MsgPack): reads one value or
// one array or map header at a time. The decoding is done by the MessagePack package's reader;
// this class gives the results under the old library's names.
using System;
using System.Buffers;
using System.IO;

namespace MsgPack {
	public class MsgPackReader {
		private Stream strm;
		private byte[] data;
		private int pos;
		private int rawPos;
		private int rawLeft;

		public TypePrefixes Type { get; private set; }
		public int ValueSigned { get; private set; }
		public long ValueSigned64 { get; private set; }
		public uint ValueUnsigned { get; private set; }
		public ulong ValueUnsigned64 { get; private set; }
		public float ValueFloat { get; private set; }
		public double ValueDouble { get; private set; }

		/// <summary>
		/// Byte count of a raw value, or element count of an array or map.
		/// </summary>
		public uint Length { get; private set; }

		public MsgPackReader(Stream strm) {
			this.strm = strm;
		}

		/// <summary>
		/// Reads the next value; for raw data only its header, the bytes then come from
		/// ReadValueRaw. False when the stream is exhausted or ends inside a value.
		/// </summary>
		public bool Read() {
			if (data == null) {
				MemoryStream ms = new MemoryStream();
				strm.CopyTo(ms);
				data = ms.ToArray();
			}
			if (pos >= data.Length) {
				return false;
			}
			try {
				pos += ReadAt(new ReadOnlyMemory<byte>(data, pos, data.Length - pos));
			}
			catch (EndOfStreamException) {
				pos = data.Length;
				return false;
			}
			return true;
		}

		/// <summary>
		/// Copies up to count bytes of the current raw value; returns how many were copied.
		/// </summary>
		public int ReadValueRaw(byte[] buf, int offset, int count) {
			int n = Math.Min(count, rawLeft);
			Array.Copy(data, rawPos, buf, offset, n);
			rawPos += n;
			rawLeft -= n;
			return n;
		}

		private int ReadAt(ReadOnlyMemory<byte> memory) {
			MessagePack.MessagePackReader r = new MessagePack.MessagePackReader(memory);
			byte code = r.NextCode;
			Type = ToType(code);
			switch (Type) {
				case TypePrefixes.PositiveFixNum:
				case TypePrefixes.NegativeFixNum:
				case TypePrefixes.Int8:
				case TypePrefixes.Int16:
				case TypePrefixes.Int32:
					ValueSigned = r.ReadInt32();
					break;
				case TypePrefixes.Int64:
					ValueSigned64 = r.ReadInt64();
					break;
				case TypePrefixes.UInt8:
				case TypePrefixes.UInt16:
				case TypePrefixes.UInt32:
					ValueUnsigned = r.ReadUInt32();
					break;
				case TypePrefixes.UInt64:
					ValueUnsigned64 = r.ReadUInt64();
					break;
				case TypePrefixes.Float:
					ValueFloat = r.ReadSingle();
					break;
				case TypePrefixes.Double:
					ValueDouble = r.ReadDouble();
					break;
				case TypePrefixes.True:
				case TypePrefixes.False:
					r.ReadBoolean();
					break;
				case TypePrefixes.Nil:
					r.ReadNil();
					break;
				case TypePrefixes.FixRaw:
				case TypePrefixes.Raw16:
				case TypePrefixes.Raw32: {
					ReadOnlySequence<byte> raw = r.ReadStringSequence().Value;
					Length = (uint)raw.Length;
					rawLeft = (int)raw.Length;
					rawPos = pos + (int)r.Consumed - rawLeft;
					break;
				}
				case TypePrefixes.FixArray:
				case TypePrefixes.Array16:
				case TypePrefixes.Array32:
					Length = (uint)r.ReadArrayHeader();
					break;
				case TypePrefixes.FixMap:
				case TypePrefixes.Map16:
				case TypePrefixes.Map32:
					Length = (uint)r.ReadMapHeader();
					break;
				default:
					// Not in the old spec (str8, bin, ext, 0xc1): only the code is taken.
					return 1;
			}
			return (int)r.Consumed;
		}

		private static TypePrefixes ToType(byte code) {
			if (code <= 0x7f) {
				return TypePrefixes.PositiveFixNum;
			}
			if (code >= 0xe0) {
				return TypePrefixes.NegativeFixNum;
			}
			if (code <= 0x8f) {
				return TypePrefixes.FixMap;
			}
			if (code <= 0x9f) {
				return TypePrefixes.FixArray;
			}
			if (code <= 0xbf) {
				return TypePrefixes.FixRaw;
			}
			return (TypePrefixes)code;
		}
	}
}
