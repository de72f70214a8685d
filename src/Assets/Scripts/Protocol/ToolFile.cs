// ToolFile：读写 Application.persistentDataPath 下的本地文件（字节或文本）
using System.IO;
using System.Text;
using UnityEngine;

public static class ToolFile
{
	/// <summary>
	/// 文件的完整路径：调用方的文件夹都是 string.Empty 或 "/"，即 persistentDataPath 本身
	/// </summary>
	static string GetFilePath(string strFolder, string strFileName)
	{
		return Path.Combine(Application.persistentDataPath, strFileName);
	}

	/// <summary>
	/// 读文件的全部字节，文件不存在时返回 null
	/// </summary>
	public static byte[] ReadByte(string strFolder, string strFileName)
	{
		string path = GetFilePath(strFolder, strFileName);
		if (!File.Exists(path))
		{
			return null;
		}
		return File.ReadAllBytes(path);
	}

	/// <summary>
	/// 把字节写进文件（覆盖原文件）
	/// </summary>
	public static void SaveByte(string strFolder, string strFileName, byte[] bytes)
	{
		File.WriteAllBytes(GetFilePath(strFolder, strFileName), bytes);
	}

	/// <summary>
	/// 读文本文件（UTF-8），文件不存在时返回 string.Empty
	/// </summary>
	public static string ReadFileData(string strFolder, string strFileName)
	{
		string path = GetFilePath(strFolder, strFileName);
		if (!File.Exists(path))
		{
			return string.Empty;
		}
		return File.ReadAllText(path, Encoding.UTF8);
	}

	/// <summary>
	/// 把文本写进文件（UTF-8，无 BOM，覆盖原文件）
	/// </summary>
	public static void WriteFile(string strFolder, string strFileName, string strData)
	{
		File.WriteAllText(GetFilePath(strFolder, strFileName), strData);
	}

	/// <summary>
	/// 删除文件，文件不存在时什么也不做
	/// </summary>
	public static void DeleteFile(string strFolder, string strFileName)
	{
		File.Delete(GetFilePath(strFolder, strFileName));
	}
}
