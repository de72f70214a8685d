// CLZMA：游戏的 LZMA 封装（内存数据压缩/解压、资源包解包），LZMA 算法交给 SharpCompress 的 LzmaStream
using System;
using System.Collections;
using System.IO;
using SharpCompress.Compressors.LZMA;
using UnityEngine;

/// <summary>
/// 数据格式（与 LZMA SDK / lzma 命令行工具的 .lzma 格式相同）：
///   5 字节属性 + 8 字节原始长度（小端，-1 表示未知、以结束标记收尾）+ 压缩数据
///
/// 资源包有两种：
///   Extract 解的 .lzma 包：整个文件是一段上面格式的 LZMA 数据，解压后的内容是
///     int32 文件数，然后每个文件：string 文件名（BinaryWriter 格式）+ int64 长度 + 原始字节
///   Unpack 解的分文件包（如 patches/patch.dat）：可以断点续解，内容是
///     int32 文件数，然后每个文件：string 文件名 + int64 原始长度 + int64 压缩长度 + 压缩数据（上面的格式）
///     每解出一个文件，把 "nTotal|nCurrent|offset" 写进 infoPath，下次从 offset 接着解
/// 两种包都是每帧解出一个文件，每个文件解完调用一次 onUnpacking，全部解完（或出错）调用 doneUnpacking
/// </summary>
public class CLZMA
{
    /// <summary>
    /// 进度：current/total 是包文件（或数据）已处理/全部的字节数，fileName 是刚解出的文件名，fileSize 是它解压后的大小
    /// </summary>
    public delegate void ProgressHandler(long current, long total, string fileName, long fileSize);

    /// <summary>
    /// 解包结束，srcFile 是包文件的路径
    /// </summary>
    public delegate void DoneHandler(string srcFile);

    /// <summary>
    /// 分文件包的解包进度，保存在 .info 文件里：nTotal|nCurrent|offset
    /// </summary>
    public class PackInfo
    {
        public string packName = string.Empty;  // 包文件路径
        public int nTotal;                      // 包里的文件总数（0 表示还没开始解）
        public int nCurrent;                    // 已经解出的文件数
        public int offset;                      // 下一个文件在包里的位置
    }

    const int HEADER_SIZE = 13;         // 5 字节属性 + 8 字节原始长度
    const int BLOCK_SIZE = 64 * 1024;   // 解包复制文件时每次处理的字节数

    /// <summary>
    /// 压缩一段数据（调用处不要进度：name、onProgress 不用）
    /// </summary>
    public static byte[] Compress(byte[] inBytes, string name, ProgressHandler onProgress)
    {
        MemoryStream body = new MemoryStream();
        byte[] props;
        // Disposing the encoder flushes its remaining output into body, so body.ToArray has to
        // come after the using block. props is read while the stream is still open.
        using (LzmaStream lzma = new LzmaStream(new LzmaEncoderProperties(false), false, body))
        {
            props = lzma.Properties;
            lzma.Write(inBytes, 0, inBytes.Length);
        }
        byte[] packed = body.ToArray();

        // The output holds 5 property bytes, then the input length as 8 bytes in BitConverter
        // order at offsets 5 to 12, then the compressed body; a 1000-byte input stores 1000 there.
        byte[] outBytes = new byte[HEADER_SIZE + packed.Length];
        Buffer.BlockCopy(props, 0, outBytes, 0, 5);
        Buffer.BlockCopy(BitConverter.GetBytes((long)inBytes.Length), 0, outBytes, 5, 8);
        Buffer.BlockCopy(packed, 0, outBytes, HEADER_SIZE, packed.Length);
        return outBytes;
    }

    /// <summary>
    /// 解压 Compress 压出的数据（或 lzma 工具压出的 .lzma 数据）（调用处不要进度：name、onProgress 不用）
    /// </summary>
    public static byte[] Decompress(byte[] inBytes, string name, ProgressHandler onProgress)
    {
        MemoryStream output = new MemoryStream();
        // OpenLzma reads the 13-byte header from the stream itself, so the full array length is
        // passed, and the body is taken as that length minus 13.
        OpenLzma(new MemoryStream(inBytes, false), inBytes.Length).CopyTo(output);
        return output.ToArray();
    }

    /// <summary>
    /// 解一个 .lzma 包（整包一段 LZMA 数据）到 destFolder，协程里每帧解出一个文件
    /// </summary>
    public static IEnumerator Extract(string packName, string destFolder, ProgressHandler onUnpacking, DoneHandler doneUnpacking)
    {
        FileStream fs = null;
        BinaryReader reader = null;
        int count = 0;
        try
        {
            fs = File.OpenRead(packName);
            // The whole pack is one LZMA stream, so the entry count and every entry are read in
            // order through the same decoder; an entry cannot be skipped or resumed.
            reader = new BinaryReader(OpenLzma(fs, fs.Length));
            count = reader.ReadInt32();
        }
        catch (Exception e)
        {
            Debug.LogError(string.Format("CLZMA.Extract {0}: {1}", packName, e.Message));
            if (fs != null)
            {
                fs.Close();
            }
            // Extract holds no yield, so the open runs when Extract is called. On failure the file
            // is closed, and the returned coroutine only calls doneUnpacking.
            return Finish(packName, doneUnpacking);
        }

        FileStream pack = fs;
        BinaryReader entries = reader;
        int done = 0;
        return StepByFrame(packName, delegate ()
        {
            if (done >= count)
            {
                return false;
            }
            string fileName = entries.ReadString();
            long size = entries.ReadInt64();
            using (FileStream outFile = CreateEntryFile(destFolder, fileName))
            {
                // The size bytes are copied from the decoder into the file in 64 KB blocks; if the
                // stream ends early, EndOfStreamException is thrown.
                CopyBytes(entries.BaseStream, outFile, size);
            }
            done++;
            // pack.Position shows how far the decoder has read the compressed file, not where the
            // entry ends. The last entry reports pack.Length so that progress always ends equal to
            // the total.
            onUnpacking(done == count ? pack.Length : pack.Position, pack.Length, fileName, size);
            return done < count;
        }, pack, doneUnpacking);
    }

    /// <summary>
    /// 解一个分文件包到 destFolder，从 pi 记下的位置接着解，每解出一个文件把进度写进 infoPath（解完由调用处删掉）
    /// </summary>
    public static IEnumerator Unpack(PackInfo pi, string destFolder, ProgressHandler onUnpacking, DoneHandler doneUnpacking, string infoPath)
    {
        FileStream fs = null;
        try
        {
            fs = File.OpenRead(pi.packName);
            BinaryReader header = new BinaryReader(fs);
            int count = header.ReadInt32();
            int start = (int)fs.Position;
            // 没有进度、或进度与这个包对不上（包换过了）：从头解
            if (pi.nTotal != count)
            {
                pi.nTotal = count;
                pi.nCurrent = 0;
                pi.offset = start;
            }
            // Example: an info file of 10|4|5230, with a pack that still holds 10 files, seeks to
            // offset 5230 and resumes at the fifth file. A count mismatch restarts just after the
            // int32 count.
            fs.Position = pi.offset;
        }
        catch (Exception e)
        {
            Debug.LogError(string.Format("CLZMA.Unpack {0}: {1}", pi.packName, e.Message));
            if (fs != null)
            {
                fs.Close();
            }
            return Finish(pi.packName, doneUnpacking);
        }

        FileStream pack = fs;
        BinaryReader reader = new BinaryReader(pack);
        return StepByFrame(pi.packName, delegate ()
        {
            if (pi.nCurrent >= pi.nTotal)
            {
                return false;
            }
            string fileName = reader.ReadString();
            long size = reader.ReadInt64();
            long packedSize = reader.ReadInt64();
            // The end of the entry is computed before decoding because the LzmaStream reads from
            // pack and can leave its position elsewhere; the position is restored after the copy.
            long next = pack.Position + packedSize;
            using (FileStream outFile = CreateEntryFile(destFolder, fileName))
            {
                OpenLzma(pack, packedSize).CopyTo(outFile);
            }
            pack.Position = next;

            pi.nCurrent++;
            pi.offset = (int)next;
            // Progress is written only after the output file is written and closed, so an
            // interrupted run resumes at the next entry. The info file is overwritten for every
            // entry.
            File.WriteAllText(infoPath, string.Format("{0}|{1}|{2}", pi.nTotal, pi.nCurrent, pi.offset));
            onUnpacking(next, pack.Length, fileName, size);
            return pi.nCurrent < pi.nTotal;
        }, pack, doneUnpacking);
    }

    // ---------------------------------------------------------------- 内部

    /// <summary>
    /// 解包的一步：解出一个文件，返回 false 表示包已解完
    /// </summary>
    internal delegate bool UnpackStep();

    /// <summary>
    /// 协程：每帧执行一步，直到解完或出错（出错记日志），然后关闭包文件并调用 doneUnpacking
    /// </summary>
    internal static IEnumerator StepByFrame(string srcFile, UnpackStep step, Stream pack, DoneHandler doneUnpacking)
    {
        try
        {
            while (true)
            {
                bool more;
                try
                {
                    // An exception from a step is logged and treated as the end of the pack, so
                    // doneUnpacking is still called.
                    more = step();
                }
                catch (Exception e)
                {
                    Debug.LogError(string.Format("unpack {0}: {1}", srcFile, e.Message));
                    more = false;
                }
                if (!more)
                {
                    break;
                }
                // Yielding between steps spreads the work to one entry per frame. The first entry
                // is unpacked on the first MoveNext, not when the coroutine is created.
                yield return null;
            }
        }
        finally
        {
            // Closing in finally also covers leaving through a disposed enumerator, and the pack
            // is already closed by the time doneUnpacking runs.
            pack.Close();
        }

        doneUnpacking(srcFile);
    }

    /// <summary>
    /// 包打不开时的协程：只调用 doneUnpacking
    /// </summary>
    internal static IEnumerator Finish(string srcFile, DoneHandler doneUnpacking)
    {
        doneUnpacking(srcFile);
        // The yield break makes this an iterator, so doneUnpacking is called on the first MoveNext
        // rather than when Finish is called.
        yield break;
    }

    /// <summary>
    /// 建 destFolder 下的文件（名字里可以带子文件夹）
    /// </summary>
    internal static FileStream CreateEntryFile(string destFolder, string fileName)
    {
        string path = Path.Combine(destFolder, fileName);
        // fileName may contain subfolders; for example "a/b.bin" first creates destFolder/a.
        // File.Create overwrites an existing file.
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        return File.Create(path);
    }

    /// <summary>
    /// 从 input 当前位置读一段 packedLength 字节的 LZMA 数据（含 13 字节头），返回解压出的流
    /// </summary>
    static LzmaStream OpenLzma(Stream input, long packedLength)
    {
        // Reads exactly the 13-byte header from the input's current position. Bytes 5 to 12 give
        // the decoded length passed to LzmaStream, and the rest of packedLength is the compressed
        // body.
        byte[] header = new BinaryReader(input).ReadBytes(HEADER_SIZE);
        byte[] props = new byte[5];
        Buffer.BlockCopy(header, 0, props, 0, 5);
        return new LzmaStream(props, input, packedLength - HEADER_SIZE, BitConverter.ToInt64(header, 5));
    }

    static void CopyBytes(Stream input, Stream output, long count)
    {
        byte[] buffer = new byte[BLOCK_SIZE];
        // Example: a count of 150000 is copied as 65536, 65536, then 18928 bytes; the int cast
        // never sees more than BLOCK_SIZE.
        while (count > 0)
        {
            int n = input.Read(buffer, 0, (int)Math.Min(buffer.Length, count));
            // A read that returns 0 before count reaches 0 means the source ended early; the
            // exception lets StepByFrame log it and stop.
            if (n <= 0)
            {
                throw new EndOfStreamException();
            }
            output.Write(buffer, 0, n);
            count -= n;
        }
    }
}
