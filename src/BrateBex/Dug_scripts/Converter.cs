/*
 * Helpers for network byte data. They decode UTF-8 byte arrays into strings cut at the first NUL,
 * CR or LF, convert between Int32 and four little-endian bytes, and forward struct conversion to
 * StructTool. Pack and Unpack treat a byte array as a queue of marshalled structs: Pack appends a
 * struct to the end, and Unpack takes one off the front and shortens the array, so structs come
 * back in the order they were packed.
 */
using UnityEngine;
using System.Text;
using System;
using System.Runtime.InteropServices;
public static class Converter
{
    /// <summary>
    /// The bytes are decoded as UTF-8. The ref only forwards to the string overload; the array
    /// itself is not changed.
    /// </summary>
    public static string RealTrim(ref Byte[] cStr)
    {
        if (cStr == null)
        {
            Debug.LogError("null cStr");
            return string.Empty;
        }

        string szStr = ASCIIEncoding.UTF8.GetString(cStr);
        return RealTrim(ref szStr);
    }

    public static string RealTrim(Byte[] cStr)
    {
        if (cStr == null)
        {
            Debug.LogError("null cStr");
            return string.Empty;
        }

        string szStr = ASCIIEncoding.UTF8.GetString(cStr);
        return RealTrim(ref szStr);
    }


    public static Int32 Bytes2Int(Byte[] bData)
    {
        if (bData.Length != 4)
        {
            Debug.LogWarning("err byte size =" + bData.Length);
            return 0;
        }
        
        // Little-endian: bData[0] is the lowest byte, so {0x00, 0x01, 0, 0} gives 256. Any length
        // other than 4 logs a warning and returns 0.
        return (bData[0] | (bData[1] << 8) | (bData[2] << 16) | (bData[3] << 24));
    }

    public static Byte[] Int2Bytes(Int32 iInt)
    {
        Byte[] data = new Byte[4];
        // Inverse of Bytes2Int; the casts keep the low 8 bits of each shift.
        data[0] = (byte)iInt;
        data[1] = (byte)(iInt >> 8);
        data[2] = (byte)(iInt >> 16);
        data[3] = (byte)(iInt >> 24);
        return data;
    }

    public static string RealTrim(ref string szString)
    {
        // 去除结尾是字符串结束符(\0) 
        // 去除\r，\n.
        string szRet = RealTrim(szString);
        // Writes the trimmed string back into the caller's variable as well as returning it.
        szString = szRet;
        return szRet;


    }
    public static string RealTrim(this string szString)
    {
        if (szString == null)
        {
            return string.Empty;
        }
        // Truncates at the first occurrence of each character rather than trimming only the end.
        // Example: "ab\r\ncd" becomes "ab". Null gives an empty string.
        int endIndex = szString.IndexOf('\0');
        if (endIndex >= 0)
        {
            szString = szString.Substring(0, endIndex);
        }
        endIndex = szString.IndexOf('\r');
        if (endIndex >= 0)
        {
            szString = szString.Substring(0, endIndex);
        }

        endIndex = szString.IndexOf('\n');
        if (endIndex >= 0)
        {
            szString = szString.Substring(0, endIndex);
        }
        return szString;
    }
    public static string Bytes2String(this Byte[] nbytes)
    {
        if (nbytes != null)
        {
            return RealTrim(ASCIIEncoding.UTF8.GetString(nbytes));
        }
        else
        {
            return string.Empty;
        }
    }
    public static Byte[] Struct2Bytes<T>(this T tStruct) where T : struct
    {
        return StructTool.BytesFromStruct(tStruct);
    }

    public static T Bytes2Struct<T>(this Byte[] bData) where T : struct
    {
        return StructTool.StructFromBytes<T>(bData);
    }

    public static T[] Bytes2Structs<T>(Byte[] bData, int iOffset = 0) where T : struct
    {
        return StructTool.StructsFromBytes<T>(bData, iOffset);
    }

    public static Byte[] Structs2Bytes<T>(T[] s) where T : struct
    {
        return StructTool.BytesFromStructs(s);
    }

    /// <summary>
    /// Compares the two strings after RealTrim. A null argument gives false, even when both are
    /// null.
    /// </summary>
    public static bool BytesCompare_Base64(string b1, string b2)
    {
        if (b1 == null || b2 == null)
        {
            return false;
        }
        else
        {
            if (RealTrim(b1) == RealTrim(b2))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
    public static bool BytesCompare_Base64(byte[] b1, byte[] b2)
    {
        if (b1 == null || b2 == null)
        {
            return false;
        }
        string str1 = RealTrim(b1);
        string str2 = RealTrim(b2);
        if (str1 == str2)
        {
            return true;
        }
        else
        {
            return false;
        }

    }
    public static void Pack<T>(ref Byte[] nbytes, T data)
        where T : struct
    {
        // Builds a new array of the old length plus the marshalled size of T and copies the old
        // bytes in front. The struct is marshalled through unmanaged memory, which is freed before
        // nbytes is replaced. A null array counts as empty.
        int size = Marshal.SizeOf(typeof(T));
        int datalen = nbytes == null ? 0 : nbytes.Length;
        Byte[] newbytes = new byte[datalen + size];
        if (datalen > 0)
        {
            Array.Copy(nbytes, newbytes, datalen);
        }
        IntPtr structPtr = Marshal.AllocHGlobal(size);
        Marshal.StructureToPtr(data, structPtr, false);
        Marshal.Copy(structPtr, newbytes, datalen, size);
        Marshal.FreeHGlobal(structPtr);
        nbytes = newbytes;
    }
    public static T Unpack<T>(ref Byte[] nbytes)
        where T : struct
    {
        int size = Marshal.SizeOf(typeof(T));
        // Throws when the array is shorter than one T. Otherwise the leading size bytes become the
        // struct and the rest become the new nbytes.
        if (size > nbytes.Length)
        {
            throw new IndexOutOfRangeException(string.Format("Unpack Fail: Try to unpack {1}({2}) from bytes[{0}]", nbytes.Length, typeof(T), size));
        }
        IntPtr structPtr = Marshal.AllocHGlobal(size);

        Marshal.Copy(nbytes, 0, structPtr, size);

        T structTest = (T)Marshal.PtrToStructure(structPtr, typeof(T));

        Marshal.FreeHGlobal(structPtr);

        byte[] newbytes = new byte[nbytes.Length - size];
        Array.Copy(nbytes, size, newbytes, 0, newbytes.Length);
        nbytes = newbytes;
        return structTest;
    }
}
