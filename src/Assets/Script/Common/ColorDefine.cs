/*
 * Inline color tags for label text. Each value is a six-digit hex code in square brackets, the
 * form NGUI labels read as a color change for the text after it. The trailing comments say where
 * each color is used.
 */
using UnityEngine;

public class ColorDefine : MonoBehaviour
{
    public const string Green1 = "[2dcf22]";// ap加满格时使用
    public const string Green2 = "[0F6F04]";// 任务完成时
    public const string Gray1 = "[633100]";// 描述文本颜色
    public const string Gray2 = "[C8AF6F]";// 描述
    public const string Gray3 = "[A55300]";// 挑战次数
    public const string White1 = "[ffffff]";//获得数值
    public const string Yellow1 = "[ff8b00]";// 重要文本颜色
    public const string Yellow2 = "[FFC104]";// 技能描述
    public const string Red1 = "[ff0000]"; // 不足时颜色
    public const string Red2 = "[FF5600]";// 弹窗详情中作息时间的颜色
    public const string Red3 = "[C61316]";// 任务未完成时
    public const string Blue1 = "[02F6FE]";// 战斗力
}
