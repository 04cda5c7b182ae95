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
			Emit(delegate(ref MessagePack.MessagePackWriter w) { w.WriteNil(); });
		}

		public void Write(int x) {
			Emit(delegate(ref MessagePack.MessagePackWriter w) { w.Write(x); });
		}

		public void Write(uint x) {
			Emit(delegate(ref MessagePack.MessagePackWriter w) { w.Write(x); });
		}

		public void Write(float x) {
			Emit(delegate(ref MessagePack.MessagePackWriter w) { w.Write(x); });
		}

		public void Write(double x) {
			Emit(delegate(ref MessagePack.MessagePackWriter w) { w.Write(x); });
		}

		public void Write(long x) {
			Emit(delegate(ref MessagePack.MessagePackWriter w) { w.Write(x); });
		}

		public void Write(ulong x) {
			Emit(delegate(ref MessagePack.MessagePackWriter w) { w.Write(x); });
		}

		public void Write(bool x) {
			Emit(delegate(ref MessagePack.MessagePackWriter w) { w.Write(x); });
		}

		public void Write(byte x) {
			Emit(delegate(ref MessagePack.MessagePackWriter w) { w.Write(x); });
		}

		public void Write(sbyte x) {
			Emit(delegate(ref MessagePack.MessagePackWriter w) { w.Write(x); });
		}

		public void Write(short x) {
			Emit(delegate(ref MessagePack.MessagePackWriter w) { w.Write(x); });
		}

		public void Write(ushort x) {
			Emit(delegate(ref MessagePack.MessagePackWriter w) { w.Write(x); });
		}

		public void WriteMapHeader(int count) {
			Emit(delegate(ref MessagePack.MessagePackWriter w) { w.WriteMapHeader(count); });
		}

		public void WriteArrayHeader(int count) {
			Emit(delegate(ref MessagePack.MessagePackWriter w) { w.WriteArrayHeader(count); });
		}

		private delegate void Step(ref MessagePack.MessagePackWriter w);

		/// <summary>
		/// Lets the package write one value, then copies it to the stream at once.
		/// </summary>
		private void Emit(Step step) {
			buffer.Clear();
			MessagePack.MessagePackWriter w = new MessagePack.MessagePackWriter(buffer);
			w.OldSpec = true;
			step(ref w);
			w.Flush();
			strm.Write(buffer.WrittenSpan);
		}
	}
}
