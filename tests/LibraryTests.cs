// The library the ranking rests on: BoxingPacker, and GrWwwRequest's cache.
using System;
using System.Collections.Generic;
using System.IO;
using MsgPack;
using Xunit;

/// <summary>
/// Round-trips values through BoxingPacker to check which boxed type each comes back as, checks
/// that broken bodies throw FormatException, and checks GrWwwRequest's cache age against the cached
/// file's write time.
/// </summary>
public class LibraryTests {
	[Fact]
	public void PackedValuesUnpackAsTheirBoxedTypes() {
		BoxingPacker packer = new BoxingPacker();
		object[] back = (object[])packer.Unpack(packer.Pack(new object[] { 7, -5, 300u, -5000000000L, 1.5, 2.5f, true, null, new object[] { (short)2 } }));
		// The short in the nested array comes back as an int, while 300u, the long and the float
		// keep their types.
		Assert.Equal(new object[] { 7, -5, 300u, -5000000000L, 1.5, 2.5f, true, null, new object[] { 2 } }, back);
		Dictionary<object, object> map = (Dictionary<object, object>)packer.Unpack(packer.Pack(new KeyValuePair<int, bool>[] { new KeyValuePair<int, bool>(1, false) }));
		Assert.Equal(false, map[1]);
		map = (Dictionary<object, object>)packer.Unpack(packer.Pack(new Dictionary<object, object> { { -1, 2.5 } }));
		Assert.Equal(2.5, map[-1]);
		Assert.Throws<NotSupportedException>(delegate { packer.Pack(new object[] { 1, "a" }); });
	}

	[Fact]
	public void BrokenBodiesThrowFormatException() {
		BoxingPacker packer = new BoxingPacker();
		Assert.Throws<FormatException>(delegate { packer.Unpack(new byte[0]); });
		// 0x92 starts a two-element array, but only one element follows.
		Assert.Throws<FormatException>(delegate { packer.Unpack(new byte[] { 0x92, 1 }); });
		Assert.Throws<FormatException>(delegate { packer.Unpack(new byte[] { 0xd9, 1, 0x41 }); });
	}

	[Fact]
	public void CachedBodyIsFreshOnlyWhileYoungerThanItsAge() {
		Game.Fresh();
		GrSerializer.Init();
		GrWwwRequest request = new GrWwwRequest(null, "ranking/weekly.msgpack", null, null);
		// Nothing is saved yet in the fresh data folder, so the cache is not fresh and there is no
		// response.
		Assert.False(request.checkCache(60));
		Assert.Null(request.GetResponse());
		request.SaveCache(new byte[] { 1 });
		Assert.True(request.checkCache(60));
		// Backdated 13 hours, the file is older than 12 hours (43200 s), so it is stale, yet its
		// body is still returned.
		File.SetLastWriteTimeUtc(GrSerializer.CachePath(request.path), DateTime.UtcNow.AddHours(-13));
		Assert.False(request.checkCache(60f * 60f * 12f));
		Assert.Equal(new byte[] { 1 }, request.GetResponse().body);
	}
}
