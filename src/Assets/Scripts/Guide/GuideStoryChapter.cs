/*
 * Reads the dialogue blocks of the Chapter-1 text into a map keyed by each block's trigger line
 * and looks them up when a story condition fires. Init cuts out each block between the marker
 * pairs and StringToParams turns it into a GuideDialog.Param, returning its key; FindStroyScript
 * builds the same kind of key from a condition and integers, checks the block's extra conditions
 * and prepares it; CreateStory shows it. Init fills the map only while it is empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GuideStoryChapter
{
	private static Dictionary<string, object> m_strGuideParam = new Dictionary<string, object>();

	public static bool FindStroyScript(ref GuideDialog.Param param, GuideStory.Cond cond, params int[] val)
	{
		string text = string.Empty;
		for (int i = 0; i < val.Length; i++)
		{
			text = text + " " + val[i];
		}
		string key = "@" + cond + text;
		object obj = null;
		if (GuideStoryChapter.m_strGuideParam.TryGetValue(key, out obj))
		{
			param = (GuideDialog.Param)obj;
			foreach (string current in param.checkCond)
			{
				string[] array = current.Split(new char[]
				{
					' '
				}, StringSplitOptions.RemoveEmptyEntries);
				int[] array2 = new int[array.Length - 1];
				text = string.Empty;
				for (int j = 1; j < array.Length; j++)
				{
					array2[j - 1] = int.Parse(array[j]);
					text = text + " " + array2[j - 1];
				}
				// Each extra line "@Name a b" drops its "@", looks the name up in dictCond and
				// passes a and b as integers; any failing check ends with false.
				if (!GuideStory.CheckCond((int)GuideStory.dictCond[array[0].Substring(1)], array2))
				{
					Debug.Log(key + " :false");
					return false;
				}
			}
			param.Replace();
			Debug.Log(key + " :true");
			return true;
		}
		Debug.Log(key + " :false");
		return false;
	}

	/// <summary>
	/// Blocks without "@" are skipped, and a repeated key is logged while the first block stays.
	/// </summary>
	public static void Init()
	{
		if (GuideStoryChapter.m_strGuideParam.Count == 0)
		{
			string text = GuideStory.ReadChatperByName("Chapter-1");
			int num = 0;
			for (;;)
			{
				num = text.IndexOf("<--", num);
				if (num < 0)
				{
					break;
				}
				num += "<--".Length;
				int num2 = text.IndexOf("-->", num);
				if (num2 < 0)
				{
					break;
				}
				string text2 = text.Substring(num, num2 - num).Trim();
				num = text2.IndexOf("@");
				if (num >= 0)
				{
					GuideDialog.Param param = new GuideDialog.Param();
					string text3 = GuideStoryChapter.StringToParams(ref param, text2);
					if (text3 != null && !(text3 == string.Empty))
					{
						if (!GuideStoryChapter.m_strGuideParam.ContainsKey(text3))
						{
							GuideStoryChapter.m_strGuideParam.Add(text3, param);
						}
						else
						{
							Debug.LogError("error chapter :" + text3);
						}
					}
				}
				num = num2;
			}
		}
	}

	public static string StringToParams(ref GuideDialog.Param param, string strData)
	{
		string[] array = strData.Split(new char[]
		{
			'\r',
			'\n'
		}, StringSplitOptions.RemoveEmptyEntries);
		param.dlgList = new List<GuideDialog.Dialog>();
		param.checkCond = new List<string>();
		for (int i = 1; i < array.Length; i++)
		{
			string[] array2 = null;
			if (array[i].StartsWith("@"))
			{
				param.checkCond.Add(array[i]);
				continue;
			}
			else if (array[i].StartsWith("$"))
			{
				array2 = array[i].Substring(1).Split(new char[]
				{
					' '
				}, StringSplitOptions.RemoveEmptyEntries);
				if (array2 != null)
				{
					param.after = (GuideDialog.AfterDlg)((int)GuideStory.dictTodo[array2[0]]);
					if (array2.Length > 1)
					{
						param.param = int.Parse(array2[1]);
					}
				}
				break;
			}
			array2 = array[i].Split(new char[]
			{
				':'
			}, StringSplitOptions.RemoveEmptyEntries);
			if (array2.Length < 2)
			{
				param.after = GuideDialog.AfterDlg.OpeningBattleAnimation;
				param.content = param.content + array[i] + "\n";
			}
			else
			{
				string sender = array2[0];
				string content = array2[1];
				string avatarArchive = string.Empty;
				// The sender equal to this literal keeps an empty avatar path.
				if (!(sender == "主角"))
				{
					string[] array3 = sender.Split(new char[]
					{
						'|'
					}, StringSplitOptions.RemoveEmptyEntries);
					sender = array3[0];
					if (array3.Length > 1)
					{
						avatarArchive = "DynamicPrefabs/Bust/" + array3[1];
					}
					else
					{
						avatarArchive = string.Empty;
					}
				}
				param.dlgList.Add(GuideDialog.CreateDialog(sender, avatarArchive, content, null));
			}
		}
		return array[0].Trim();
	}

	/// <summary>
	/// A battle-start condition forces StartBattle as the follow-up and passes true to Show.
	/// </summary>
	public static void CreateStory(GuideStory.Cond cond, GuideDialog.Param param)
	{
		if (cond == GuideStory.Cond.战斗开始)
		{
			param.after = GuideDialog.AfterDlg.StartBattle;
		}
		GuideDialog.Show(param, cond == GuideStory.Cond.战斗开始);
	}
}
