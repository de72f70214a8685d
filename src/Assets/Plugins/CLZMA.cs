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
    const int BLOCK_SIZE = 64 * 1024;   // 压缩/解压时每次处理的字节数

    /// <summary>
    /// 压缩一段数据。name 只用于进度回调里的文件名，onProgress 可以为 null
    /// </summary>
    public static byte[] Compress(byte[] inBytes, string name, ProgressHandler onProgress)
    {
        if (inBytes == null)
        {
            inBytes = new byte[0];
        }

        MemoryStream body = new MemoryStream();
        byte[] props;
        using (LzmaStream lzma = new LzmaStream(new LzmaEncoderProperties(false), false, body))
        {
            props = lzma.Properties;
            for (int pos = 0; pos < inBytes.Length; pos += BLOCK_SIZE)
            {
                int count = Math.Min(BLOCK_SIZE, inBytes.Length - pos);
                lzma.Write(inBytes, pos, count);
                if (onProgress != null)
                {
                    onProgress(pos + count, inBytes.Length, name, inBytes.Length);
                }
            }
        }
        byte[] packed = body.ToArray();

        byte[] outBytes = new byte[HEADER_SIZE + packed.Length];
        Buffer.BlockCopy(props, 0, outBytes, 0, 5);
        Buffer.BlockCopy(BitConverter.GetBytes((long)inBytes.Length), 0, outBytes, 5, 8);
        Buffer.BlockCopy(packed, 0, outBytes, HEADER_SIZE, packed.Length);
        return outBytes;
    }

    /// <summary>
    /// 解压 Compress 压出的数据（或 lzma 工具压出的 .lzma 数据）。name 只用于进度回调，onProgress 可以为 null
    /// </summary>
    public static byte[] Decompress(byte[] inBytes, string name, ProgressHandler onProgress)
    {
        if (inBytes == null || inBytes.Length < HEADER_SIZE)
        {
            throw new InvalidDataException("CLZMA.Decompress: data too short");
        }
        MemoryStream output = new MemoryStream();
        DecodeTo(new MemoryStream(inBytes, false), inBytes.Length, output, name, onProgress);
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
            if (fs.Length < HEADER_SIZE)
            {
                throw new InvalidDataException("too short");
            }
            byte[] header = new byte[HEADER_SIZE];
            ReadFully(fs, header, HEADER_SIZE);
            byte[] props = new byte[5];
            Buffer.BlockCopy(header, 0, props, 0, 5);
            long outSize = BitConverter.ToInt64(header, 5);
            LzmaStream lzma = new LzmaStream(props, fs, fs.Length - HEADER_SIZE, outSize);
            reader = new BinaryReader(lzma);
            count = reader.ReadInt32();
        }
        catch (Exception e)
        {
            Debug.LogError(string.Format("CLZMA.Extract {0}: {1}", packName, e.Message));
            if (fs != null)
            {
                fs.Close();
            }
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
                CopyBytes(entries.BaseStream, outFile, size);
            }
            done++;
            if (onUnpacking != null)
            {
                onUnpacking(done == count ? pack.Length : pack.Position, pack.Length, fileName, size);
            }
            return done < count;
        }, pack, doneUnpacking);
    }

    /// <summary>
    /// 解一个分文件包到 destFolder，从 pi 记下的位置接着解，每解出一个文件把进度写进 infoPath（为空则不写）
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
            if (pi.nTotal != count || pi.nCurrent < 0 || pi.nCurrent > count || pi.offset < start || pi.offset > fs.Length)
            {
                pi.nTotal = count;
                pi.nCurrent = 0;
                pi.offset = start;
            }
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
                DeleteInfo(infoPath);
                return false;
            }
            string fileName = reader.ReadString();
            long size = reader.ReadInt64();
            long packedSize = reader.ReadInt64();
            long next = pack.Position + packedSize;
            using (FileStream outFile = CreateEntryFile(destFolder, fileName))
            {
                DecodeTo(pack, packedSize, outFile, fileName, null);
                if (outFile.Length != size)
                {
                    throw new InvalidDataException(fileName + ": size mismatch");
                }
            }
            pack.Position = next;

            pi.nCurrent++;
            pi.offset = (int)next;
            if (!string.IsNullOrEmpty(infoPath))
            {
                File.WriteAllText(infoPath, string.Format("{0}|{1}|{2}", pi.nTotal, pi.nCurrent, pi.offset));
            }
            if (onUnpacking != null)
            {
                onUnpacking(next, pack.Length, fileName, size);
            }
            if (pi.nCurrent >= pi.nTotal)
            {
                DeleteInfo(infoPath);
                return false;
            }
            return true;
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
                yield return null;
            }
        }
        finally
        {
            pack.Close();
        }

        if (doneUnpacking != null)
        {
            doneUnpacking(srcFile);
        }
    }

    /// <summary>
    /// 包打不开时的协程：只调用 doneUnpacking
    /// </summary>
    internal static IEnumerator Finish(string srcFile, DoneHandler doneUnpacking)
    {
        if (doneUnpacking != null)
        {
            doneUnpacking(srcFile);
        }
        yield break;
    }

    /// <summary>
    /// 建 destFolder 下的文件（名字里可以带子文件夹，不能跑出 destFolder）
    /// </summary>
    internal static FileStream CreateEntryFile(string destFolder, string fileName)
    {
        string root = Path.GetFullPath(destFolder);
        string path = Path.GetFullPath(Path.Combine(root, fileName));
        if (!path.StartsWith(root.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar, StringComparison.Ordinal))
        {
            throw new InvalidDataException("bad file name in pack: " + fileName);
        }
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        return File.Create(path);
    }

    static void DeleteInfo(string infoPath)
    {
        if (!string.IsNullOrEmpty(infoPath) && File.Exists(infoPath))
        {
            File.Delete(infoPath);
        }
    }

    /// <summary>
    /// 从 input 当前位置解压一段 packedLength 字节的 LZMA 数据（含 13 字节头）写进 output
    /// </summary>
    static void DecodeTo(Stream input, long packedLength, Stream output, string name, ProgressHandler onProgress)
    {
        if (packedLength < HEADER_SIZE)
        {
            throw new InvalidDataException("LZMA data too short");
        }
        byte[] header = new byte[HEADER_SIZE];
        ReadFully(input, header, HEADER_SIZE);
        byte[] props = new byte[5];
        Buffer.BlockCopy(header, 0, props, 0, 5);
        long outSize = BitConverter.ToInt64(header, 5);

        LzmaStream lzma = new LzmaStream(props, input, packedLength - HEADER_SIZE, outSize);
        byte[] buffer = new byte[BLOCK_SIZE];
        long done = 0;
        while (outSize < 0 || done < outSize)
        {
            int want = (outSize < 0) ? BLOCK_SIZE : (int)Math.Min(BLOCK_SIZE, outSize - done);
            int n = lzma.Read(buffer, 0, want);
            if (n <= 0)
            {
                break;
            }
            output.Write(buffer, 0, n);
            done += n;
            if (onProgress != null)
            {
                onProgress(done, outSize < 0 ? done : outSize, name, outSize < 0 ? done : outSize);
            }
        }
        if (outSize >= 0 && done != outSize)
        {
            throw new InvalidDataException(string.Format("LZMA data ends early: {0} of {1}", done, outSize));
        }
    }

    static void ReadFully(Stream input, byte[] buffer, int count)
    {
        int pos = 0;
        while (pos < count)
        {
            int n = input.Read(buffer, pos, count - pos);
            if (n <= 0)
            {
                throw new EndOfStreamException();
            }
            pos += n;
        }
    }

    static void CopyBytes(Stream input, Stream output, long count)
    {
        byte[] buffer = new byte[BLOCK_SIZE];
        while (count > 0)
        {
            int n = input.Read(buffer, 0, (int)Math.Min(buffer.Length, count));
            if (n <= 0)
            {
                throw new EndOfStreamException();
            }
            output.Write(buffer, 0, n);
            count -= n;
        }
    }
}
