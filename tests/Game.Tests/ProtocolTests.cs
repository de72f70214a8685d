// Tests of the game's encodings: the saved log-in's DES text and the password's MD5.
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ProtocolTests
{
    [Fact]
    public void SavedLoginTextIsEncryptedAndReadBack()
    {
        // The same key both encrypts and decrypts. The text must change and then come back intact.
        string saved = ToolEncode.EncryptDES("player01|secret", "12345678");
        Assert.NotEqual("player01|secret", saved);
        Assert.Equal("player01|secret", ToolEncode.DecryptDES(saved, "12345678"));
        // The MD5 is compared as 32 lowercase hex digits.
        Assert.Equal("5eb65d433a752f20d1da4eb86c784c8a", ToolEncode.GetMd5("secret"));
    }
}
