/// <summary>
/// Builds command structures for items, equipment and armies from the given values; the equipment
/// builder also fills gem sockets and at most one forge bonus with random values.
/// </summary>
public class GStub
{
	static public bool bCommandMode = false;

	public static CMD_G_ItemData MakeItemData(uint key, int index, int id, int cnt)
	{
		return new CMD_G_ItemData() {
			key			=	key,
			iIndex		=	index,
			iID			=	id,
			iCount		=	cnt
		};
	}

	public static CMD_G_EquipData MakeEquipData(uint key, int level, int slot)
	{
		CMD_G_EquipData ce = new CMD_G_EquipData();
		ce.Gem			=	new int[6];
		ce.Forge		=	new CMD_G_Forge[2];
		ce.key			=	key;
		ce.iLevel		=	level;
		ce.nSlot		=	slot;

		System.Random rnd = new System.Random();
		// slot must not exceed 6, the length of Gem, or the loop throws IndexOutOfRangeException.
		for(int i=0; i<slot; ++i)
		{
			ce.Gem[i]	= 11+rnd.Next(3);	// 11-13
		}

		System.Collections.Generic.List<int> liAID = new System.Collections.Generic.List<int> {
			18,
			19,
			20,
			21,

			14,
			22,
			23,
			24,
			25,
		};

		// Next(2) returns 0 or 1, so at most the first of the two Forge entries is set.
		int cnt	= rnd.Next(2);
		for(int i=0; i<cnt;++i)
		{
			int ri	= rnd.Next(liAID.Count);
			ce.Forge[i].iAID	= liAID[ri];
			// The value runs from 1 to 10; for IDs 14 and 22 to 25 it is divided by 100, so a roll
			// of 4 becomes 5 and then 0.05.
			ce.Forge[i].fValue	= (rnd.Next(10)+1) / 1f;
			switch(ce.Forge[i].iAID)
			{
			case 22:
			case 23:
			case 24:
			case 25:
			case 14:
				ce.Forge[i].fValue/=100f;
				break;
			}
			liAID.Remove(ce.Forge[i].iAID);
		}
		return ce;
	}

	public static CMD_G_ArmyInfo MakeArmy(int id, int level)
	{
		return new CMD_G_ArmyInfo() {
			iArmyID	=	id,
			iArmyGrade	=	level
		};
	}
}
