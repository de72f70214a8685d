/*
 * Loads a recorded battle, made of the left units, the right units and a list of fight records,
 * from a folder under the persistent data path. LoadScript sets that folder, copies the bundled
 * battle_script resource there if no local copy exists, and then reads the length-prefixed LZMA
 * file into m_LeftUnits, m_RightUnits and m_FightSave. ReadUL, ReadUR and ReadFS fill the same
 * fields from tab-separated text files. SaveScriptsLZMA writes those fields back in the same
 * layout that LoadScriptsLZMA reads. Every file path begins with m_szPath, and only LoadScript
 * assigns it.
 */
using UnityEngine;
using System;
using System.IO;
using System.Runtime.InteropServices;

public class BattleScript:MonoBehaviour {
	string m_szPath;
	int ParseInt(string szString){
		// An empty cell becomes 0. Any other text that is not a number makes int.Parse throw.
		if(string.Empty == szString)
			return 0;
		return int.Parse(szString);
	}
	byte ParseByte(string szString){
		if(string.Empty == szString)
			return 0;
		return byte.Parse(szString);
	}
	void CheckExistence(string szFileName){
		// The bundled text resource BattleSceneIni/<name> is copied to <m_szPath><name>.txt only
		// when that file is missing, so an existing local copy is never overwritten.
		if(false == File.Exists(m_szPath+szFileName+".txt")){
			if(!Directory.Exists(m_szPath)) {
				Directory.CreateDirectory(m_szPath);
			}
			
			TextAsset binAsset = Resources.Load("BattleSceneIni/"+szFileName, typeof(TextAsset)) as TextAsset;
			StreamWriter writer = File.CreateText(m_szPath+szFileName+".txt");
			writer.Write(binAsset.text);
			writer.Close();
		}
	}
	
	public CMD_G_FightingSave[] m_FightSave;
	public CMD_G_MonsterInfo m_LeftUnits;
	public CMD_G_MonsterInfo m_RightUnits;
	//bForceRewrite是否强制重新读取打包工作里的文件file-无论本地是否收到有此文件了
	void CheckExistenceLZMA (bool bForceRewrite) {
		// With false, the bundled bytes are written only when battle_script.bytes is absent. With
		// true, the file is recreated from the resource on every call.
		if(!bForceRewrite) {
			if(false == File.Exists(m_szPath +"battle_script.bytes")) {
				if(!Directory.Exists(m_szPath)) {
					Directory.CreateDirectory(m_szPath);
				}
				
				TextAsset binAsset = Resources.Load ("BattleSceneIni/battle_script", typeof(TextAsset)) as TextAsset;
				
				BinaryWriter writer = new BinaryWriter (File.Open (m_szPath + "battle_script.bytes", FileMode.Create));
				writer.Write (binAsset.bytes);
				writer.Close();
			}
			return;
		}
		
		if(!Directory.Exists(m_szPath)) {
			Directory.CreateDirectory(m_szPath);
		}
		
		TextAsset forcedAsset = Resources.Load ("BattleSceneIni/battle_script", typeof(TextAsset)) as TextAsset;
		
		BinaryWriter forcedWriter = new BinaryWriter (File.Open (m_szPath + "battle_script.bytes", FileMode.Create));
		forcedWriter.Write (forcedAsset.bytes);
		forcedWriter.Close();
		return;
	}
	
	/// <summary>
	/// Tab is the column separator for all three text readers.
	/// </summary>
	char[] m_cSpliter = new char[]{'\t'};
	void ReadUR(string szFileName){
		m_RightUnits = new CMD_G_MonsterInfo();
		m_RightUnits.iMonsterID = new int[CMD_BATTLE.FIGHTING_NUM];
		m_RightUnits.iMaxHP = new int[CMD_BATTLE.FIGHTING_NUM];
		m_RightUnits.iMaxMP = new int[CMD_BATTLE.FIGHTING_NUM];
		using (StreamReader reader = new StreamReader(m_szPath+szFileName+".txt")) {
			// The first two lines are skipped, so data starts on the third line.
			reader.ReadLine();
			reader.ReadLine();
			string line;
			int i=0;
			// At most FIGHTING_NUM rows are read and any extra rows are ignored. If there are
			// fewer rows, the remaining slots stay 0. Column 0 is not used; columns 1 to 3 fill
			// the monster ID, max HP and max MP.
			while((line = reader.ReadLine()) !=null && i<CMD_BATTLE.FIGHTING_NUM){
				string [] sz = line.Split(m_cSpliter);
				m_RightUnits.iMonsterID[i] = ParseInt(sz[1]);
				m_RightUnits.iMaxHP[i] = ParseInt(sz[2]);
				m_RightUnits.iMaxMP[i] = ParseInt(sz[3]);
				++i;
			}
		}
		Debug.LogError("done LoadScript: "+szFileName);
	}
	void ReadUL(string szFileName){
		// Same parsing as ReadUR, but the result goes into m_LeftUnits.
		m_LeftUnits = new CMD_G_MonsterInfo();
		m_LeftUnits.iMonsterID = new int[CMD_BATTLE.FIGHTING_NUM];
		m_LeftUnits.iMaxHP = new int[CMD_BATTLE.FIGHTING_NUM];
		m_LeftUnits.iMaxMP = new int[CMD_BATTLE.FIGHTING_NUM];
		using (StreamReader reader = new StreamReader(m_szPath+szFileName+".txt")) {
			reader.ReadLine();
			reader.ReadLine();
			string line;
			int i=0;
			while((line = reader.ReadLine()) !=null && i<CMD_BATTLE.FIGHTING_NUM){
				string [] sz = line.Split(m_cSpliter);
				m_LeftUnits.iMonsterID[i] = ParseInt(sz[1]);
				m_LeftUnits.iMaxHP[i] = ParseInt(sz[2]);
				m_LeftUnits.iMaxMP[i] = ParseInt(sz[3]);
				++i;
			}
		}
		Debug.LogError("done LoadScript: "+szFileName);
	}
	void ReadFS(string szFileName){
		BetterList<CMD_G_FightingSave> list = new BetterList<CMD_G_FightingSave>();
		using (StreamReader reader = new StreamReader(m_szPath+szFileName+".txt")) {
			reader.ReadLine();
			reader.ReadLine();
			string line;
			int i=0;
			CMD_G_FightingSave Fight;
			// Every remaining line becomes one record, read column by column through the running
			// index i. With FIGHTING_NUM = N, a row needs 3 + 3·2N + 2·(N+1) + 60 columns; for N =
			// 5 that is 105. A shorter row throws IndexOutOfRangeException.
			while((line = reader.ReadLine()) !=null){
				string [] sz = line.Split(m_cSpliter);
				i=0;
				Fight = new CMD_G_FightingSave();
				Fight.cbTarget = new byte[CMD_BATTLE.FIGHTING_NUM*2];
				Fight.iReduceHP = new int[CMD_BATTLE.FIGHTING_NUM*2];
				Fight.iReduceMP = new int[CMD_BATTLE.FIGHTING_NUM*2];
				Fight.iSkillStatusHP = new int[CMD_BATTLE.FIGHTING_NUM+1];
				Fight.iSkillStatusMP = new int[CMD_BATTLE.FIGHTING_NUM+1];
				Fight.cbStatus = new int[60]; 
				Fight.cbRound = ParseInt(sz[i++]);
				Fight.cbAttackUser = ParseByte(sz[i++]);
				Fight.cbAction = ParseInt(sz[i++]);
				for(int o=0;o<CMD_BATTLE.FIGHTING_NUM*2;++o){
					Fight.cbTarget[o] = ParseByte(sz[i++]);
				}
				for(int o=0;o<CMD_BATTLE.FIGHTING_NUM*2;++o){
					Fight.iReduceHP[o] = ParseInt(sz[i++]);
				}
				for(int o=0;o<CMD_BATTLE.FIGHTING_NUM*2;++o){
					Fight.iReduceMP[o] = ParseInt(sz[i++]);
				}
				for(int o=0;o<CMD_BATTLE.FIGHTING_NUM+1;++o){
					Fight.iSkillStatusHP[o] = ParseInt(sz[i++]);
				}
				for(int o=0;o<CMD_BATTLE.FIGHTING_NUM+1;++o){
					Fight.iSkillStatusMP[o] = ParseInt(sz[i++]);
				}
				for(int o=0;o<60;++o){
					Fight.cbStatus[o] = ParseInt(sz[i++]);
				}
				list.Add(Fight);
			}
		}
		m_FightSave = list.ToArray();
		Debug.LogError("done LoadScript: "+szFileName);
	}
	//文件的内容为:Length1 左方单位 Length2 右方单位 Length3 战斗记录 (均为LZMA压缩)
	void SaveScriptsLZMA(){
		// Each block is written with its compressed length first, as a 4-byte Int32 from
		// BinaryWriter. LoadScriptsLZMA reads the blocks in this same order: left units, then
		// right units, then fights. Before compression, all fight records are packed into one
		// contiguous byte array.
		byte[] leftBytes = CLZMA.Compress(StructTool.Struct2Ptr(m_LeftUnits), string.Empty, null);
		byte[] rightBytes = CLZMA.Compress(StructTool.Struct2Ptr(m_RightUnits), string.Empty, null);
		byte[] saveBytes = StructTool.BytesFromStructs<CMD_G_FightingSave>(m_FightSave);
		byte[] fightBytes = CLZMA.Compress(saveBytes, string.Empty, null);
		BinaryWriter writer = new BinaryWriter (File.Open (m_szPath + "battle_script.bytes", FileMode.Create));
		writer.Write(leftBytes.Length);
		writer.Write(leftBytes);
		writer.Write(rightBytes.Length);
		writer.Write(rightBytes);
		writer.Write(fightBytes.Length);
		writer.Write(fightBytes);
		writer.Close();
	}
	void LoadScriptsLZMA(){
		using (BinaryReader reader = new BinaryReader (File.Open (m_szPath + "battle_script.bytes", FileMode.Open))) {
			int iLeftLength = reader.ReadInt32();
			byte[] unitBytes = CLZMA.Decompress(reader.ReadBytes(iLeftLength), string.Empty, null);
			m_LeftUnits = StructTool.StructFromBytes<CMD_G_MonsterInfo>(unitBytes);
			int iRightLength = reader.ReadInt32();
			unitBytes = CLZMA.Decompress(reader.ReadBytes(iRightLength), string.Empty, null);
			m_RightUnits = StructTool.StructFromBytes<CMD_G_MonsterInfo>(unitBytes);
			int iFightLength = reader.ReadInt32();
			byte[] fightBytes = CLZMA.Decompress(reader.ReadBytes(iFightLength), string.Empty, null);
			int iStructSize = Marshal.SizeOf(typeof(CMD_G_FightingSave));
			int iDataSize = fightBytes.Length;
			// The decompressed fight data must be a whole number of CMD_G_FightingSave structs. If
			// it is not, the method returns early and m_FightSave keeps its old value, while both
			// unit fields are already replaced.
			if(0 != iDataSize % iStructSize){
				Debug.LogError("0 != iDataSize % iStructSize:"+iDataSize+":"+iStructSize);
				return;
			}
			m_FightSave = StructTool.StructsFromBytes<CMD_G_FightingSave>(fightBytes, 0);
		}
	}
	public void LoadScript(){
		// Because CheckExistenceLZMA is called with false, an existing local battle_script.bytes
		// takes precedence over the bundled resource.
		m_szPath = Application.persistentDataPath+"/config_bs/";
		CheckExistenceLZMA(false);
		LoadScriptsLZMA();
	}
}
