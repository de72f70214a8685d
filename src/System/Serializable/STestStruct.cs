/*
 * Converts a byte array to and from a length-prefixed form: a 4-byte int count written by
 * BinaryWriter, then the bytes. A null bData writes a count of 0 with no body.
 */
using System.IO;

//正式应该放在System/Serializable目录下。




public struct STestStruct
{
    public int uiSize;
    public byte[] bData;

    public byte[] ToBytes()
    {
        byte[] bReturn;
        using (var mStream = new MemoryStream())
        {
            var bw = new BinaryWriter(mStream);
            if (bData != null)
            {
                // ToBytes also resets uiSize to match bData, on the struct value it is called on.
                uiSize = bData.Length;
                bw.Write(uiSize);
                if (uiSize > 0)
                {
                    bw.Write(bData);
                }
            }
            else
            {
                uiSize = 0;
                bw.Write(uiSize);
            }
            bReturn = mStream.ToArray();
            bw.Close();
        }
        return bReturn;
    }

    public void FromBytes(byte[] bSource)
    {
        using (var mStream = new MemoryStream(bSource))
        {
            var br = new BinaryReader(mStream);
            uiSize = br.ReadInt32();
            // A count of zero or less leaves bData as it was before the call.
            if (uiSize > 0)
            {
                bData = br.ReadBytes(uiSize);
            }
            br.Close();
        }
    }
}
