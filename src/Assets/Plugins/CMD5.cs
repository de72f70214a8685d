// CMD5: 文件的 MD5 (32 位小写十六进制), 下载的补丁和安装包用它与清单里的值比对
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

public class CMD5
{
    public static string MD5File(string path)
    {
        byte[] hash;
        // A missing file throws from FileStream instead of giving a hash.
        using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
        using (MD5 md5 = MD5.Create())
        {
            hash = md5.ComputeHash(fs);
        }

        StringBuilder sb = new StringBuilder();
        foreach (byte b in hash)
        {
            // "x2" gives two lowercase hex digits per byte, e.g. 10 becomes "0a", so the 16 hash
            // bytes make 32 characters.
            sb.Append(b.ToString("x2"));
        }
        return sb.ToString();
    }
}
