// Tests of the game's core helpers: its LZF and LZMA wrappers, the asset bundle loader and the town's count-down.
using System.Text;
using UnityEngine;
using Xunit;

public class CoreTests
{
    [Fact]
    public void LzfAndLzmaDataDecompressToWhatWasPacked()
    {
        // LZF: 3 literal bytes "abc", then a back reference of 6 bytes at distance 3
        byte[] lzf = { 0x02, (byte)'a', (byte)'b', (byte)'c', 0x80, 0x02 };
        Assert.Equal("abcabcabc", Encoding.ASCII.GetString(CLZF2.DllDecompress(lzf)));

        // 500 copies of a character that is three bytes in UTF-8, plus two more, give 1506 bytes.
        // This much repetition lets the packed form come out shorter.
        byte[] text = Encoding.UTF8.GetBytes(new string('战', 500) + "城堡");
        byte[] packed = CLZMA.Compress(text, string.Empty, null);
        Assert.True(packed.Length < text.Length);
        // The round trip passes the same extra arguments to Compress and Decompress.
        Assert.Equal(text, CLZMA.Decompress(packed, string.Empty, null));
    }

    [Fact]
    public void AddChildGivesTheParentTheWindowAndCallsBack()
    {
        // A new data folder is set up before the prefab is loaded.
        TestWorld.NewDataFolder();
        GameObject parent = new GameObject("PanelUI 1 Window");
        GameObject added = null;
        AssetBundleLoader.AddChild(parent, "DynamicPrefabs/VIP/VIPItem", 7, delegate(GameObject go) { added = go; });
        // The callback is only expected after a frame has run, so added is checked after
        // Frames(1).
        TestWorld.Frames(1);
        Assert.NotNull(added);
        Assert.Same(parent.transform, added.transform.parent);
        // The 7 passed to AddChild comes back as the grade of the VIPItem on the new object.
        Assert.Equal(7, added.GetComponents<VIPItem>()[0].GetVipGrade());
        // The object is destroyed and a frame is run, so it does not stay in the world for later
        // tests.
        Object.Destroy(parent);
        TestWorld.Frames(1);
    }

    [Fact]
    public void CityTimeCountsDownOnGameTime()
    {
        GameObject go = (GameObject)Object.Instantiate(EngineLoop.Placeholder("CityTime"));
        CityTime time = go.GetComponents<CityTime>()[0];
        bool ended = false;
        // With 2 seconds the label starts at 00:00:02, and the test expects each 25 frames to take
        // one second off. The callback fires and IsDone turns true only on reaching 00:00:00.
        time.SetTime(2, false, delegate { ended = true; });
        Assert.Equal("00:00:02", time.m_labelTime.text);
        TestWorld.Frames(25);
        Assert.Equal("00:00:01", time.m_labelTime.text);
        Assert.False(ended);
        TestWorld.Frames(25);
        Assert.Equal("00:00:00", time.m_labelTime.text);
        Assert.True(ended && time.IsDone());

        // With the second argument true, the label still reads 00:00:03 after 50 frames, which
        // would otherwise be two seconds of counting.
        time.SetTime(3, true);
        TestWorld.Frames(50);
        Assert.Equal("00:00:03", time.m_labelTime.text);
        Object.Destroy(go);
        TestWorld.Frames(1);
    }
}
