// Tests of the table module as the game reads it through ScriptInfo: a row found by its function and keys, a key with no row, a list of ints.
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class TableTests
{
    [Fact]
    public void ScriptInfoFindsARowByItsKeysLeavesAMissingOneAndCopiesAList()
    {
        TestWorld.NewDataFolder();
        string config = Path.Combine(Application.persistentDataPath, "config");
        Directory.CreateDirectory(config);
        File.WriteAllBytes(Path.Combine(config, Payload.TABLES_FILE), Payload.Tables(
            "G_GetValueRange 28 = G_ValueRange {iIndex: 28, fMinVal: 0, fMaxVal: 100}\nG_GetTalentList 3 = [301, 302, 303]\n"));
        // ScriptInfo.Awake 每个进程只初始化一次 (m_bInit): 别的测试已初始化过时, 让它再把这个目录交给表模块, 重读其中的行
        typeof(ScriptInfo).GetField("m_bInit", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        GameObject go = new GameObject("ScriptInfo");
        go.AddComponent<ScriptInfo>();

        G_ValueRange stamina = new G_ValueRange();
        Assert.True(ScriptInfo.GetValueRange(28, ref stamina));
        Assert.Equal(100f, stamina.fMaxVal);
        G_ValueRange none = new G_ValueRange { fMaxVal = 7f };
        Assert.False(ScriptInfo.GetValueRange(29, ref none));
        Assert.Equal(7f, none.fMaxVal);

        int[] talents = new int[2];
        Assert.Equal(2, ScriptInfo.GetTalentList(3, ref talents));
        Assert.Equal(new int[] { 301, 302 }, talents);
        Object.Destroy(go);
        TestWorld.Frames(1);
    }
}
