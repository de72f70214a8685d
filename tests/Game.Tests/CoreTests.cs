// Tests of the game's core helpers: its LZF and LZMA wrappers and the asset bundle loader.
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

        byte[] text = Encoding.UTF8.GetBytes(new string('战', 500) + "城堡");
        byte[] packed = CLZMA.Compress(text, string.Empty, null);
        Assert.True(packed.Length < text.Length);
        Assert.Equal(text, CLZMA.Decompress(packed, string.Empty, null));
    }

    [Fact]
    public void AddChildGivesTheParentTheWindowAndCallsBack()
    {
        TestWorld.NewDataFolder();
        GameObject parent = new GameObject("PanelUI 1 Window");
        GameObject added = null;
        AssetBundleLoader.AddChild(parent, "DynamicPrefabs/Common/LoadingScene", 7, delegate(GameObject go) { added = go; });
        TestWorld.Frames(1);
        Assert.NotNull(added);
        Assert.Same(parent.transform, added.transform.parent);
        Assert.NotNull(added.GetComponents<LoadingScene>()[0].slider);
        Object.Destroy(parent);
        TestWorld.Frames(1);
    }
}
