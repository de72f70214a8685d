// ToolFile：读写 Application.persistentDataPath 下的本地文件（字节或文本）
using System;
using System.IO;
using System.Text;
using UnityEngine;

public static class ToolFile
{
    /// <summary>
    /// 文件的完整路径：persistentDataPath/文件夹/文件名。
    /// 文件夹传 string.Empty 或 "/" 都是 persistentDataPath 本身，前后的斜杠不影响结果。
    /// </summary>
    static string GetFilePath(string strFolder, string strFileName)
    {
        string dir = Application.persistentDataPath;
        string folder = (strFolder == null) ? string.Empty : strFolder.Trim('/', '\\');
        if (folder.Length > 0)
        {
            dir = Path.Combine(dir, folder);
        }
        return Path.Combine(dir, strFileName);
    }

    /// <summary>
    /// 读文件的全部字节，文件不存在或读不了时返回 null
    /// </summary>
    public static byte[] ReadByte(string strFolder, string strFileName)
    {
        string path = GetFilePath(strFolder, strFileName);
        if (!File.Exists(path))
        {
            return null;
        }
        try
        {
            return File.ReadAllBytes(path);
        }
        catch (Exception e)
        {
            Debug.LogError("ToolFile.ReadByte " + path + ": " + e.Message);
            return null;
        }
    }

    /// <summary>
    /// 把字节写进文件（覆盖原文件，文件夹不存在就建）
    /// </summary>
    public static void SaveByte(string strFolder, string strFileName, byte[] bytes)
    {
        string path = GetFilePath(strFolder, strFileName);
        try
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, bytes ?? new byte[0]);
        }
        catch (Exception e)
        {
            Debug.LogError("ToolFile.SaveByte " + path + ": " + e.Message);
        }
    }

    /// <summary>
    /// 读文本文件（UTF-8），文件不存在或读不了时返回 string.Empty
    /// </summary>
    public static string ReadFileData(string strFolder, string strFileName)
    {
        string path = GetFilePath(strFolder, strFileName);
        if (!File.Exists(path))
        {
            return string.Empty;
        }
        try
        {
            return File.ReadAllText(path, Encoding.UTF8);
        }
        catch (Exception e)
        {
            Debug.LogError("ToolFile.ReadFileData " + path + ": " + e.Message);
            return string.Empty;
        }
    }

    /// <summary>
    /// 把文本写进文件（UTF-8，无 BOM，覆盖原文件，文件夹不存在就建）
    /// </summary>
    public static void WriteFile(string strFolder, string strFileName, string strData)
    {
        string path = GetFilePath(strFolder, strFileName);
        try
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, strData ?? string.Empty, new UTF8Encoding(false));
        }
        catch (Exception e)
        {
            Debug.LogError("ToolFile.WriteFile " + path + ": " + e.Message);
        }
    }

    /// <summary>
    /// 删除文件，文件不存在时什么也不做
    /// </summary>
    public static void DeleteFile(string strFolder, string strFileName)
    {
        string path = GetFilePath(strFolder, strFileName);
        try
        {
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }
        catch (Exception e)
        {
            Debug.LogError("ToolFile.DeleteFile " + path + ": " + e.Message);
        }
    }
}
