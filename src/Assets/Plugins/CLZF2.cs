// CLZF2：游戏的 LZF 封装（解压服务器发来的 LZF 数据、解 .lzf 资源包），原来走原生 DLL，这里用 C# 实现 liblzf 的解压
using System;
using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// LZF 数据是 liblzf 的原始格式，没有头（不含原始长度）：
///   控制字节 ctrl &lt; 32：后面跟 ctrl+1 个原样字节
///   否则是回引：长度 len = ctrl&gt;&gt;5（为 7 时再加下一个字节），复制 len+2 个字节，
///   距离 = ((ctrl&amp;31)&lt;&lt;8 | 下一个字节) + 1
///
/// .lzf 资源包（Extract 解）：int32 文件数，然后每个文件：
///   string 文件名（BinaryWriter 格式）+ int64 原始长度 + int64 压缩长度 + LZF 数据
/// 每帧解出一个文件，每个文件解完调用一次 onUnpacking，全部解完（或出错）调用 doneUnpacking
/// </summary>
public class CLZF2
{
    /// <summary>
    /// 解压 LZF 数据（原始长度不知道，输出缓冲不够就加倍）
    /// </summary>
    public static byte[] DllDecompress(byte[] inBytes)
    {
        if (inBytes == null || inBytes.Length == 0)
        {
            return new byte[0];
        }
        byte[] output = new byte[Math.Max(64, inBytes.Length * 2)];
        int length = Decode(inBytes, 0, inBytes.Length, ref output, true);
        byte[] result = new byte[length];
        Buffer.BlockCopy(output, 0, result, 0, length);
        return result;
    }

    /// <summary>
    /// 解一个 .lzf 包到 destFolder，协程里每帧解出一个文件
    /// </summary>
    public static IEnumerator Extract(string packName, string destFolder, CLZMA.ProgressHandler onUnpacking, CLZMA.DoneHandler doneUnpacking)
    {
        FileStream fs = null;
        int count = 0;
        try
        {
            fs = File.OpenRead(packName);
            count = new BinaryReader(fs).ReadInt32();
        }
        catch (Exception e)
        {
            Debug.LogError(string.Format("CLZF2.Extract {0}: {1}", packName, e.Message));
            if (fs != null)
            {
                fs.Close();
            }
            return CLZMA.Finish(packName, doneUnpacking);
        }

        FileStream pack = fs;
        BinaryReader reader = new BinaryReader(pack);
        int done = 0;
        return CLZMA.StepByFrame(packName, delegate ()
        {
            if (done >= count)
            {
                return false;
            }
            string fileName = reader.ReadString();
            long size = reader.ReadInt64();
            long packedSize = reader.ReadInt64();
            byte[] packed = reader.ReadBytes((int)packedSize);
            if (packed.Length != packedSize)
            {
                throw new EndOfStreamException(fileName);
            }
            byte[] output = new byte[size];
            int length = Decode(packed, 0, packed.Length, ref output, false);
            if (length != size)
            {
                throw new InvalidDataException(fileName + ": size mismatch");
            }
            using (FileStream outFile = CLZMA.CreateEntryFile(destFolder, fileName))
            {
                outFile.Write(output, 0, length);
            }
            done++;
            if (onUnpacking != null)
            {
                onUnpacking(pack.Position, pack.Length, fileName, size);
            }
            return done < count;
        }, pack, doneUnpacking);
    }

    /// <summary>
    /// liblzf 解压：把 input[start, start+count) 解到 output，返回解出的字节数。
    /// canGrow 为 true 时输出缓冲不够就加倍，否则数据比缓冲长就是错的。数据坏了抛 InvalidDataException
    /// </summary>
    static int Decode(byte[] input, int start, int count, ref byte[] output, bool canGrow)
    {
        int ip = start;
        int end = start + count;
        int op = 0;

        while (ip < end)
        {
            int ctrl = input[ip++];
            if (ctrl < 32)
            {
                // 原样字节
                int len = ctrl + 1;
                if (ip + len > end)
                {
                    throw new InvalidDataException("LZF: literal run past end of input");
                }
                Reserve(ref output, op + len, canGrow);
                Buffer.BlockCopy(input, ip, output, op, len);
                ip += len;
                op += len;
            }
            else
            {
                // 回引
                int len = ctrl >> 5;
                if (len == 7)
                {
                    if (ip >= end)
                    {
                        throw new InvalidDataException("LZF: back reference past end of input");
                    }
                    len += input[ip++];
                }
                if (ip >= end)
                {
                    throw new InvalidDataException("LZF: back reference past end of input");
                }
                int reference = op - (((ctrl & 31) << 8) | input[ip++]) - 1;
                if (reference < 0)
                {
                    throw new InvalidDataException("LZF: back reference before start of output");
                }
                len += 2;
                Reserve(ref output, op + len, canGrow);
                // 可能与正在写的部分重叠，只能逐字节复制
                for (int i = 0; i < len; i++)
                {
                    output[op++] = output[reference++];
                }
            }
        }
        return op;
    }

    static void Reserve(ref byte[] output, int needed, bool canGrow)
    {
        if (needed <= output.Length)
        {
            return;
        }
        if (!canGrow)
        {
            throw new InvalidDataException("LZF: output longer than expected");
        }
        int size = Math.Max(64, output.Length);
        while (size < needed)
        {
            size *= 2;
        }
        Array.Resize(ref output, size);
    }
}
