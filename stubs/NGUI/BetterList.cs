// Stand-in for NGUI: BetterList<T> (Add, ToArray, foreach) and ByteReader (ReadDictionary of "key = value" lines).
using System.Collections;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Unlike NGUI's BetterList, which exposes a buffer array and a size field, this stub keeps its
/// items in a private List and offers only Add, ToArray and enumeration.
/// </summary>
public class BetterList<T> : IEnumerable<T>
{
    readonly List<T> mList = new List<T>();

    public void Add(T item)
    {
        mList.Add(item);
    }

    public T[] ToArray()
    {
        return mList.ToArray();
    }

    public IEnumerator<T> GetEnumerator()
    {
        return mList.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return mList.GetEnumerator();
    }
}

// 按行读取文本数据
public class ByteReader
{
    readonly byte[] mBuffer;
    int mOffset;

    public ByteReader(byte[] bytes)
    {
        mBuffer = bytes;
    }

    bool canRead
    {
        get { return mBuffer != null && mOffset < mBuffer.Length; }
    }

    // 下一行 (UTF-8, 去掉行尾), 读完为 null
    string ReadLine()
    {
        if (!canRead)
            return null;
        int start = mOffset;
        while (mOffset < mBuffer.Length && mBuffer[mOffset] != '\n' && mBuffer[mOffset] != '\r')
            ++mOffset;
        string line = Encoding.UTF8.GetString(mBuffer, start, mOffset - start);
        if (mOffset < mBuffer.Length && mBuffer[mOffset] == '\r')
            ++mOffset;
        if (mOffset < mBuffer.Length && mBuffer[mOffset] == '\n')
            ++mOffset;
        return line;
    }

    // "键 = 值" 的各行; 跳过空行与 "//" 注释; 值中的 "\n" 换成换行
    public Dictionary<string, string> ReadDictionary()
    {
        Dictionary<string, string> dict = new Dictionary<string, string>();
        char[] separator = { '=' };
        string line;
        while ((line = ReadLine()) != null)
        {
            line = line.TrimStart('\uFEFF');
            if (line.StartsWith("//"))
                continue;
            string[] split = line.Split(separator, 2);
            if (split.Length == 2)
            {
                string key = split[0].Trim();
                string val = split[1].Trim().Replace("\\n", "\n");
                dict[key] = val;
            }
        }
        return dict;
    }
}
