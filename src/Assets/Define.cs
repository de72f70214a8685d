// 协议结构用到的长度定义, 与道具结构 ST_Item (CMD_G_ItemAmountChange 的字段)
public enum Define
{
	MAX_PATH = 260,			//路径长度 (Windows MAX_PATH)
	MAX_INDEX = 33,			//阵法数据长度 (同 NetStructs 中 cIndex 的 33)
};

public struct ST_Item
{
};
