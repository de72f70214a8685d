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
        // The original length is not stored, so the buffer starts at twice the input size (at
        // least 64 bytes). Decode enlarges it as needed, and the result is trimmed to the decoded
        // length.
        byte[] output = new byte[Math.Max(64, inBytes.Length * 2)];
        int length = Decode(inBytes, ref output);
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
            // Only the file count is read here. Extract contains no yield, so this runs when
            // Extract is called; a failure is logged and turned into a coroutine that only reports
            // completion.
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
            // The whole compressed entry is read into memory, and output is sized to the stored
            // original length. A decoded length that differs throws, which StepByFrame logs before
            // ending the unpack early.
            byte[] packed = reader.ReadBytes((int)packedSize);
            byte[] output = new byte[size];
            int length = Decode(packed, ref output);
            if (length != size)
            {
                throw new InvalidDataException(fileName + ": size mismatch");
            }
            using (FileStream outFile = CLZMA.CreateEntryFile(destFolder, fileName))
            {
                outFile.Write(output, 0, length);
            }
            done++;
            // Here current is the raw file offset just past this entry, since no decoder sits
            // between the reader and the file.
            onUnpacking(pack.Position, pack.Length, fileName, size);
            return done < count;
        }, pack, doneUnpacking);
    }

    /// <summary>
    /// liblzf 解压：把 input 解到 output (不够就加倍)，返回解出的字节数
    /// </summary>
    static int Decode(byte[] input, ref byte[] output)
    {
        int ip = 0;
        int op = 0;

        while (ip < input.Length)
        {
            int ctrl = input[ip++];
            if (ctrl < 32)
            {
                // 原样字节
                int len = ctrl + 1;
                // Reserve may replace output with a larger array, which is why output is passed by
                // ref through Decode.
                Reserve(ref output, op + len);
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
                    len += input[ip++];
                }
                int reference = op - (((ctrl & 31) << 8) | input[ip++]) - 1;
                len += 2;
                Reserve(ref output, op + len);
                // 可能与正在写的部分重叠，只能逐字节复制
                for (int i = 0; i < len; i++)
                {
                    output[op++] = output[reference++];
                }
            }
        }
        return op;
    }

    static void Reserve(ref byte[] output, int needed)
    {
        if (needed <= output.Length)
        {
            return;
        }
        // Starting from at least 64 keeps the doubling from stalling at 0 when Extract passes an
        // empty entry buffer. Example: with length 64 and needed 200, the size grows 64, 128, 256.
        int size = Math.Max(64, output.Length);
        while (size < needed)
        {
            size *= 2;
        }
        Array.Resize(ref output, size);
    }
}
