// Replacement of the msgpack library that BoxingPacker came with (MsgPack): writes values to a
// stream. The encoding is done by the MessagePack package's writer, kept to the old spec.
using System.Buffers;
using System.IO;

namespace MsgPack {
	public class MsgPackWriter {
		private Stream strm;
		private ArrayBufferWriter<byte> buffer = new ArrayBufferWriter<byte>();

		public MsgPackWriter(Stream strm) {
			this.strm = strm;
		}

		public void WriteNil() {
			MessagePack.MessagePackWriter w = Begin();
			w.WriteNil();
			End(ref w);
		}

		public void Write(int x) {
			MessagePack.MessagePackWriter w = Begin();
			w.Write(x);
			End(ref w);
		}

		public void Write(uint x) {
			MessagePack.MessagePackWriter w = Begin();
			w.Write(x);
			End(ref w);
		}

		public void Write(float x) {
			MessagePack.MessagePackWriter w = Begin();
			w.Write(x);
			End(ref w);
		}

		public void Write(double x) {
			MessagePack.MessagePackWriter w = Begin();
			w.Write(x);
			End(ref w);
		}

		public void Write(long x) {
			MessagePack.MessagePackWriter w = Begin();
			w.Write(x);
			End(ref w);
		}

		public void Write(ulong x) {
			MessagePack.MessagePackWriter w = Begin();
			w.Write(x);
			End(ref w);
		}

		public void Write(bool x) {
			MessagePack.MessagePackWriter w = Begin();
			w.Write(x);
			End(ref w);
		}

		public void Write(byte x) {
			MessagePack.MessagePackWriter w = Begin();
			w.Write(x);
			End(ref w);
		}

		public void Write(sbyte x) {
			MessagePack.MessagePackWriter w = Begin();
			w.Write(x);
			End(ref w);
		}

		public void Write(short x) {
			MessagePack.MessagePackWriter w = Begin();
			w.Write(x);
			End(ref w);
		}

		public void Write(ushort x) {
			MessagePack.MessagePackWriter w = Begin();
			w.Write(x);
			End(ref w);
		}

		public void WriteMapHeader(int count) {
			MessagePack.MessagePackWriter w = Begin();
			w.WriteMapHeader(count);
			End(ref w);
		}

		public void WriteArrayHeader(int count) {
			MessagePack.MessagePackWriter w = Begin();
			w.WriteArrayHeader(count);
			End(ref w);
		}

		private MessagePack.MessagePackWriter Begin() {
			buffer.Clear();
			MessagePack.MessagePackWriter w = new MessagePack.MessagePackWriter(buffer);
			w.OldSpec = true;
			return w;
		}

		/// <summary>
		/// Copies what the package wrote to the stream at once.
		/// </summary>
		private void End(ref MessagePack.MessagePackWriter w) {
			w.Flush();
			strm.Write(buffer.WrittenSpan);
		}
	}
}
