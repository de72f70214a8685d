// ToolString：字符串工具（时间格式、电话号码、账号/密码/角色名检查、屏蔽字、随机中文名）
// 屏蔽字表和姓、名用字表是为这次构建编的占位数据，不是游戏自己的表
using System;
using System.Globalization;
using System.Text.RegularExpressions;

public static class ToolString
{
	/// <summary>
	/// 屏蔽字表：每个词后面跟 "\r\n"。
	/// ChatInput 按 '\n'/'\t' 拆开后去掉每段最后一个字符（即 '\r'），所以每个词都必须以 "\r\n" 结尾。
	/// </summary>
	public static readonly string strSensitiveCharacter = string.Join("\r\n", new string[] { "GM", "管理员" }) + "\r\n";

	// 姓（单姓或复姓）和名字用字
	static readonly string[] s_familyNames = { "王", "李", "欧阳" };
	const string s_givenNameChars = "伟明华丽";

	/// <summary>
	/// 秒数按格式转成时间字符串，格式里有 hh、mm，可有 dd、ss（各至少两位）。
	/// 格式里最大的单位不取余，如 "hh:mm:ss" 下 90000 秒为 "25:00:00"。
	/// </summary>
	public static string TimeToString(long seconds, string format)
	{
		if (seconds < 0)    // 剩余时间可能已过 (ResourceInfo.GetOccupyLeftTime)
		{
			seconds = 0;
		}
		long days = 0;
		if (format.Contains("dd"))
		{
			// Days are split off only when dd is present; otherwise hours keep the whole days.
			// E.g. 90000 s in "dd:hh:mm" gives "01:01:00".
			days = seconds / 86400;
			seconds %= 86400;
		}

		// "00" sets only a minimum width, so larger values keep all their digits; e.g. 360000 s
		// gives 100 hours.
		return format.Replace("dd", days.ToString("00"))
					 .Replace("hh", (seconds / 3600).ToString("00"))
					 .Replace("mm", (seconds % 3600 / 60).ToString("00"))
					 .Replace("ss", (seconds % 60).ToString("00"));
	}

	/// <summary>
	/// 是否是手机号码：11 位数字，1 开头，第二位 3-9
	/// </summary>
	public static bool CheckTelNum(string strTel)
	{
		return Regex.IsMatch(strTel, @"^1[3-9][0-9]{9}$");
	}

	/// <summary>
	/// 字符串的显示长度：ASCII 字符算 1，汉字等其它字符算 2（"5个汉字或10个字母"）
	/// </summary>
	public static int CalcStringCount(this string str)
	{
		int count = 0;
		foreach (char c in str)
		{
			// E.g. "ab汉" counts 1 + 1 + 2 = 4; a character outside the BMP is two UTF-16 chars and
			// so counts 4.
			count += (c < 0x80) ? 1 : 2;
		}
		return count;
	}

	/// <summary>
	/// 账号检查：只能包含数字、字母和下划线
	/// </summary>
	public static bool IsValid(ref string str)
	{
		// The ref parameter is only read; an empty string fails because + needs at least one
		// character.
		return Regex.IsMatch(str, @"^[A-Za-z0-9_]+$");
	}

	/// <summary>
	/// 是否含有中文字符（汉字、中文标点、全角字符）
	/// </summary>
	public static bool IsHaveChinese(ref string str)
	{
		return Regex.IsMatch(str, @"[\u2E80-\u9FFF\uF900-\uFAFF\uFF00-\uFFEF]");
	}

	/// <summary>
	/// 随机一个中文名：姓（单姓或复姓）+ 一到两个字的名
	/// </summary>
	public static string RandChineseName()
	{
		string name = s_familyNames[UnityEngine.Random.Range(0, s_familyNames.Length)];
		// Range(1, 3) on ints excludes 3, so the given name has one or two characters.
		int nGiven = UnityEngine.Random.Range(1, 3);
		for (int i = 0; i < nGiven; i++)
		{
			name += s_givenNameChars[UnityEngine.Random.Range(0, s_givenNameChars.Length)];
		}
		return name;
	}

	/// <summary>
	/// 是否只由汉字、英文字母和数字组成（不能为空）
	/// </summary>
	public static bool IsOnlyChineseLettersAndNums(string str)
	{
		// Only the basic CJK block is allowed, so Chinese punctuation and rarer characters fail.
		return Regex.IsMatch(str, @"^[\u4E00-\u9FA5A-Za-z0-9]+$");
	}

	/// <summary>
	/// 屏蔽字检查：strSensitive 是屏蔽字表（格式同 strSensitiveCharacter），
	/// 名字里含有其中任何一个词（不分大小写）返回 false，否则返回 true
	/// </summary>
	public static bool CheckName(string strSensitive, ref string name)
	{
		// Splitting on '\n' leaves a trailing '\r' on each word, which Trim removes below;
		// RemoveEmptyEntries drops the empty piece after the final "\r\n".
		string[] words = strSensitive.Split(new char[] { '\n', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		foreach (string w in words)
		{
			// The test is a case-insensitive substring match; e.g. with "GM" in the table, the
			// name "xgmx" is rejected.
			if (name.IndexOf(w.Trim(), StringComparison.OrdinalIgnoreCase) >= 0)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// 是否全是可见字符：不能有空白、控制字符、零宽等格式字符、私用区和未定义字符
	/// </summary>
	public static bool IsVisibleText(string str)
	{
		foreach (char c in str)
		{
			// Letters, digits, punctuation and symbols pass; one char in a listed category rejects
			// the whole string, and an empty string passes.
			switch (char.GetUnicodeCategory(c))
			{
				case UnicodeCategory.Control:
				case UnicodeCategory.Format:
				case UnicodeCategory.SpaceSeparator:
				case UnicodeCategory.LineSeparator:
				case UnicodeCategory.ParagraphSeparator:
				case UnicodeCategory.PrivateUse:
				case UnicodeCategory.OtherNotAssigned:
					return false;
			}
		}
		return true;
	}
}
