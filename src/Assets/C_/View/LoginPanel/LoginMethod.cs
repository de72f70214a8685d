/*
 * Keeps the login session's account, password hash, fast-login state and recent-server list in
 * static fields of PlayerInfo, and writes them to device files through ToolFile. Saved accounts
 * live in a binary file of fixed-size records whose first record is the newest; the older text
 * format is DES-encrypted and tied to the device identifier, and so is the fast-login state.
 * LoadAllInfo fills the statics, SaveLoginInfo writes back according to m_loginType, and
 * CheckAccountPassword holds the length and character rules used by registration. Ramotion spins
 * its GameObject on its own each frame.
 */
using UnityEngine;
using System;
using System.Text;
using System.Runtime.InteropServices;


//========================================================
//角色信息类
//========================================================
public class PlayerInfo
{
    /// <summary>
    /// Used as the DES key for every encrypted file written here, so changing it leaves files
    /// already on the device unreadable.
    /// </summary>
    public const string DEFALT_PASSWORD = "12345678";
    public const string PLAYER_INFO_FILE = "PlayerInfo";
    public const string FAST_LOGIN_INFO_FILE = "FastLoginInfo";
    //备选账号文件
    public const string SAVED_VALIDATE_INFO_FILE = "SavedValidate";
    public const string FAST_LOGIN_SERVER = "FastLoginServer";
    public const string PLAYER_INFO_FILE_NEW = "PlayerInfoNew";

    private const int ACCOUNT_LONG_MIN = 6;
    private const int ACCOUNT_LONG_MAX = 12;
    private const int PASSWORD_LONG_MIN = 6;
    private const int PASSWORD_LONG_MAX = 12;	
    /// <summary>
    /// Cap on records in the saved-account file; once it is reached, SavePlayerInfo1 drops the
    /// least recently saved record to make room for a new account.
    /// </summary>
    private const int MAX_ACCOUNT_NUM = 4;
    /// <summary>
    /// Number of slots in m_savedValidate; the arrays created in this class use the literal 4, and
    /// the loops that walk them use this value, so the two have to stay equal.
    /// </summary>
    private const int MAX_SAVE_SERVER_NUM = 4;

    #region 角色信息
    public static uint m_dwGameID = 105;
    public static CMD_PS_Validate m_validate;
    public static string m_strAccount = string.Empty;
    public static string m_strPasswordMD5 = string.Empty;
    public static SaveValidate m_fastLoginServer = new SaveValidate();
    public static E_LoginType m_loginType = E_LoginType.NomalLogin;
    public static bool m_bRemenberPassword = true;
    /// <summary>
    /// Changed only by SaveFastLoginInfo and LoadFirstFastLogin; because it starts at eNever, a
    /// SaveFastLoginInfo call with the default argument writes nothing until a different state has
    /// been loaded or saved.
    /// </summary>
    private static E_FastLoginState m_eFastLoginState = E_FastLoginState.eNever;
    #endregion
    #region 切换信息

    public static bool m_bChangeAccount = false;
    public static bool m_bChangeServer = false;
    #endregion

    #region 高低游戏配置验证信息
    public static long m_highGameValidate;
    public static long m_lowGameValidate;
    #endregion

	/// <summary>
	/// RegisterPanel reads this with the integer value of an E_AccountPasswordError as key, so keys
	/// 0 to 7 must follow the enum's integer values; key 0 is the empty no-error entry.
	/// </summary>
	public static XMap<int, string> m_AccountPasswordTip = new XMap<int,string>(){
		{0 , string.Empty},
		{1 , "账号长度不能小于6个字符"},
		{2 , "账号长度不能大于12个字符"},
		{3 , "账号只能包含数字、字母和下划线"},
		{4 , "密码长度不能小于6个字符"},
		{5 , "密码长度不能大于" + PASSWORD_LONG_MAX +"个字符"},
		{6 , "密码不能含有中文"},
		{7 , "两次输入的密码不一致"},		
	};

	/// <summary>
	/// Recent servers for the current user, kept as four slots ranked by iIndex; it is null until
	/// LoadSaveValidate or UpdateSaveValidate creates it.
	/// </summary>
	public static SaveValidate[] m_savedValidate;//保存账号

    #region  备选账户和密码

    /// <summary>
    /// Saved accounts, newest first: SavePlayerInfo1 inserts at position 0 and LoadPlayerInfo1
    /// takes element 0 as the current account.
    /// </summary>
    public static System.Collections.Generic.List<SaveAccountPassword> m_saveAccountInfo = new System.Collections.Generic.List<SaveAccountPassword>();
    #endregion

    // 将角色信息保存文件
    public static bool SavePlayerInfo(string name, string password, bool bIsMD5)
    {
        // Writes the older single-account text format: the device identifier, name and MD5
        // password joined by '|' and DES-encrypted, which AnalyzingInfo reverses; the result is
        // always true.
        string strNeedSaveData, strAccountInfo;
        string strMac = string.Empty;

        //获得手机的唯一标识串作为该文件的密码
        strMac = SystemInfo.deviceUniqueIdentifier;

        // A password that is already hashed is stored as given; otherwise it is hashed first, so
        // the file always holds the MD5 form.
        if (bIsMD5)
        {
            strAccountInfo = strMac + "|" + name + "|" + password;
        }
        else
        {
            string strPsw;
            strPsw = ToolEncode.GetMd5(password);
            strAccountInfo = strMac + "|" + name + "|" + strPsw;
        }

        strNeedSaveData = ToolEncode.EncryptDES(strAccountInfo, DEFALT_PASSWORD);

        //保存账号和密码文件
        ToolFile.WriteFile(string.Empty, PLAYER_INFO_FILE, strNeedSaveData);

        return true;
    }
	
	/// <summary>
	///保存账号和密码 
	/// </summary>
	/// <param name="name">Name.</param>
	/// <param name="password">Password.</param>
	/// <param name="bIsMD5">If set to <c>true</c> the password is already MD5.</param>
	/// <param name="bRemember">If set to <c>true</c> the password is remembered.</param>
    public static void SavePlayerInfo1(string name, string password, bool bIsMD5, bool bRemember)
    {
        // These account bytes are compared with each record's account bytes to find an existing
        // entry for the same name.
        byte[] bufferAccount = Encoding.UTF8.GetBytes(name);
        string strTemp = password;
        if (!bIsMD5)
        {
            strTemp = ToolEncode.GetMd5(password);
        }
        byte[] bufferPassword = Encoding.UTF8.GetBytes(strTemp);

        // One pass collects the largest iIndex, the position of the first record with this
        // account, and the position of the record with the smallest iIndex (the first one on
        // ties), which is the least recently saved.
        int iMaxIndex = 0;
        int iMinIndex = 0;
        int iFindIndex = -1;
        int iMinIndexPos = -1;

        for (int i = 0; i < m_saveAccountInfo.Count; ++i)
        {
            if (m_saveAccountInfo[i].iIndex > iMaxIndex)
            {
                iMaxIndex = m_saveAccountInfo[i].iIndex;
            }

            if (iFindIndex == -1)
            {
                if (Converter.BytesCompare_Base64(bufferAccount, Encoding.UTF8.GetBytes(m_saveAccountInfo[i].cUserAccount)))
                {
                    iFindIndex = i;
                }
            }

            // Once a minimum is held, only a strictly smaller iIndex replaces it.
            if (iMinIndexPos != -1)
            {
                if (iMinIndex <= m_saveAccountInfo[i].iIndex)
                {
                    continue;
                }
            }
            iMinIndexPos = i;
            iMinIndex = m_saveAccountInfo[i].iIndex;
        }

        int iRemember = 0;
        if (bRemember)
        {
            iRemember = 1;
        }

        // The new or refreshed record gets one more than the largest iIndex, so iIndex grows with
        // every save. Example: records with iIndex 3, 5, 2, 4 and an unknown account: the list is
        // full, so the record with 2 is removed and the new one goes first with 6.
        iMaxIndex++;
        if (iFindIndex == -1)
        {
            if (m_saveAccountInfo.Count >= MAX_ACCOUNT_NUM)
            {
                //new
                SaveAccountPassword saveAccountPassword = new SaveAccountPassword(name, strTemp, iRemember, iMaxIndex);
                //delete
                m_saveAccountInfo.RemoveAt(iMinIndexPos);
                //insert
                m_saveAccountInfo.Insert(0, saveAccountPassword);
            }
            else
            {
                SaveAccountPassword saveAccountPassword = new SaveAccountPassword(name, strTemp, iRemember, iMaxIndex);
                m_saveAccountInfo.Insert(0, saveAccountPassword);
            }
        }
        else
        {
            // A known account loses its old record and returns to the front with the new password,
            // flag and index, so the list never holds it twice.
            SaveAccountPassword saveAccountPassword = new SaveAccountPassword(name, strTemp, iRemember, iMaxIndex);
            //delete
            m_saveAccountInfo.RemoveAt(iFindIndex);
            //insert
            m_saveAccountInfo.Insert(0, saveAccountPassword);
        }

        // Each record takes Marshal.SizeOf bytes: account and password go into 32-byte fields, cut
        // at 32 bytes and zero-padded, then the flag and index bytes from Converter.Int2Bytes.
        // LoadPlayerInfo1 reads this back with Bytes2Structs, so this layout has to keep matching
        // SaveAccountPassword.
        int iStructSize = Marshal.SizeOf(typeof(SaveAccountPassword));
        byte[] buffer = new byte[m_saveAccountInfo.Count * iStructSize];

        byte[] bufferTemp = null;
        int iPos = 0;
        foreach (SaveAccountPassword tmp in m_saveAccountInfo)
        {

            bufferTemp = Encoding.UTF8.GetBytes(tmp.cUserAccount);
            Array.Copy(bufferTemp, 0, buffer, iPos, bufferTemp.Length > 32 ? 32 : bufferTemp.Length);
            iPos += 32;

            bufferTemp = Encoding.UTF8.GetBytes(tmp.cUserPassWord);
            Array.Copy(bufferTemp, 0, buffer, iPos, bufferTemp.Length > 32 ? 32 : bufferTemp.Length);
            iPos += 32;

            bufferTemp = Converter.Int2Bytes(tmp.bSavePassWord);
            Array.Copy(bufferTemp, 0, buffer, iPos, bufferTemp.Length);
            iPos += bufferTemp.Length;

            bufferTemp = Converter.Int2Bytes(tmp.iIndex);
            Array.Copy(bufferTemp, 0, buffer, iPos, bufferTemp.Length);
            iPos += bufferTemp.Length;
        }

        // The whole list is rewritten on every call.
        ToolFile.SaveByte(string.Empty, PLAYER_INFO_FILE_NEW, buffer);
        
    }

    public static void LoadPlayerInfo1()
    {
        byte[] buffer = ToolFile.ReadByte(string.Empty, PLAYER_INFO_FILE_NEW);

		// The list is cleared first, so a missing or rejected file leaves no accounts and also
		// clears the current account below.
		m_saveAccountInfo.Clear();
        if(buffer != null)
        {
			int iSize = Marshal.SizeOf(typeof(SaveAccountPassword));
            // A length that is not a whole number of records counts as damaged: the file is
            // deleted and nothing is loaded.
            if(buffer.Length % iSize != 0)
            {
                ToolFile.DeleteFile(string.Empty, PLAYER_INFO_FILE_NEW);
				Debug.LogError("error size " + PLAYER_INFO_FILE_NEW);
            }
            else
            {
				SaveAccountPassword[] accountPasswords = null;
                accountPasswords = Converter.Bytes2Structs<SaveAccountPassword>(buffer, 0);
                foreach(SaveAccountPassword tmp in accountPasswords)
                {
                    m_saveAccountInfo.Add(tmp);
                }
            }
        }

		if(m_saveAccountInfo.Count == 0)
		{
			m_strAccount = string.Empty;
			m_strPasswordMD5 = string.Empty;
			return; 
		}

		// The first record is the most recently saved one; its text fields go through
		// Converter.RealTrim because they were written zero-padded to 32 bytes.
		SaveAccountPassword info = m_saveAccountInfo[0];
		m_strAccount = Converter.RealTrim(info.cUserAccount);
		m_strPasswordMD5 = Converter.RealTrim(info.cUserPassWord);
		// A stored flag of 0 means the password is not remembered; any other value means it is.
		if(info.bSavePassWord == 0)
		{
			m_bRemenberPassword = false;
		}
		else
		{
			m_bRemenberPassword = true;
		}
    }

    //加载角色信息
    public static void LoadPlayerInfo()
    {
        string strNeedSaveData;

        // A missing or empty file leaves m_strAccount and m_strPasswordMD5 unchanged.
        strNeedSaveData = ToolFile.ReadFileData(string.Empty, PLAYER_INFO_FILE);

        if (strNeedSaveData != null && strNeedSaveData != string.Empty)
        {
            AnalyzingInfo(ref strNeedSaveData, ref m_strAccount, ref m_strPasswordMD5);
        }
    }

    //分析角色信息
    public static void AnalyzingInfo(ref string strInfo, ref string strName, ref string strPasswordMD5)
    {
        int iFirstMark;
        string strFirstMark, strSecondMark;
        string strDec = string.Empty;
        // Decrypts with the same constant key that SavePlayerInfo used, then splits on '|'.
        strDec = ToolEncode.DecryptDES(strInfo, DEFALT_PASSWORD);

        iFirstMark = strDec.IndexOf("|");
        strFirstMark = strDec.Substring(0, iFirstMark);

        //获得手机的唯一标识串作为该文件的密码
        string strMac = SystemInfo.deviceUniqueIdentifier;

        // If the first field differs from this device's identifier, the file came from another
        // device, and the name and password come back empty.
        if (strFirstMark != strMac)
        {
            strName = string.Empty;
            strPasswordMD5 = string.Empty;
            return;
        }


        strSecondMark = strDec.Substring(iFirstMark + 1);

        iFirstMark = strSecondMark.IndexOf('|');
        // A missing second '|' (IndexOf gives -1) or an empty name (index 0) also yields empty
        // values.
        if (iFirstMark <= 0)
        {
            strName = string.Empty;
            strPasswordMD5 = string.Empty;
            return;
        }

        strName = strSecondMark.Substring(0, iFirstMark);

        // Everything after the second '|' is the password hash. Example: "ID|alice|abc" gives name
        // "alice" and hash "abc".
        strPasswordMD5 = strSecondMark.Substring(iFirstMark + 1);
    }

    //获得连接服务器机器
    public static string GetMachineAccount()
    {
        // Joins the two device identifiers from GetPhoneInfo; an empty result falls back to the
        // word error.
        string strMachineAccount = GetPhoneInfo.GetUniqueID() + GetPhoneInfo.GetAndroidDeviceId();

        if (strMachineAccount == null || strMachineAccount == string.Empty)
        {
            strMachineAccount = "error";
        }

        // The UTF-8 bytes go into a zero-filled 32-byte buffer and are decoded again, so longer
        // ids are cut at 32 bytes and shorter ones come back padded with NUL characters to 32
        // bytes. Example: a 20-byte ASCII id returns its 20 characters plus 12 NULs.
        byte[] bufferTemp = Encoding.UTF8.GetBytes(strMachineAccount);
        byte[] bufferAccount = new byte[32];
        Array.Copy(bufferTemp, bufferAccount, bufferTemp.Length < 32 ? bufferTemp.Length : 32);
        strMachineAccount = Encoding.UTF8.GetString(bufferAccount);
        return strMachineAccount;
    }

    public static bool CreateFastLoginInfo(ref string strAccount, ref string strPasswordMD5)
    {
        //获得手机的唯一标识串作为该文件的密码
        strAccount = PlayerInfo.GetMachineAccount();
        // The fast-login password is the MD5 of the machine account itself, so both come from the
        // device alone; the method always returns true.
        strPasswordMD5 = ToolEncode.GetMd5(strAccount);
        return true;
    }

    public static void SaveFastLoginInfo(E_FastLoginState eState = E_FastLoginState.eNever)
    {
        // Nothing is written when the device identifier has one character or fewer, or when the
        // state equals the current one, which avoids rewriting the same file.
        if (SystemInfo.deviceUniqueIdentifier.Length <= 1)
        {
            return;
        }

        if (m_eFastLoginState == eState)
        {
            return;
        }

        m_eFastLoginState = eState;

        string strInfo = SystemInfo.deviceUniqueIdentifier;
        // Puts the state's integer value in front of the identifier; for example, state value 1
        // and identifier "ABC" give "1ABC" before encryption. LoadFirstFastLogin reads back
        // exactly one leading character, so the state values must stay single digits.
        strInfo = strInfo.Insert(0, ((int)eState).ToString());
        strInfo = ToolEncode.EncryptDES(strInfo, DEFALT_PASSWORD);
        ToolFile.WriteFile(string.Empty, FAST_LOGIN_INFO_FILE, strInfo);

    }

    public static void LoadFirstFastLogin()
    {
        string strInfo = ToolFile.ReadFileData(string.Empty, FAST_LOGIN_INFO_FILE);

        // An empty decryption result means there is no usable file, and the state resets to
        // eNever.
        strInfo = ToolEncode.DecryptDES(strInfo, DEFALT_PASSWORD);
        if (strInfo == string.Empty)
        {
            m_eFastLoginState = E_FastLoginState.eNever;
        }
        else
        {
            // The text after the first character must equal this device's identifier; otherwise
            // the file belongs to another device and the state becomes eNever.
            string strInfo2 = strInfo.Substring(1, strInfo.Length - 1);
            if (strInfo2 == SystemInfo.deviceUniqueIdentifier)
            {
                string strFastLogin = strInfo.Substring(0, 1);
                Debug.Log("fast login = " + strFastLogin);
                // Only the digits of eFastLogin and eBinded are recognised; any other digit falls
                // back to eNever.
                if (strFastLogin == ((int)E_FastLoginState.eFastLogin).ToString())
                {
                    m_eFastLoginState = E_FastLoginState.eFastLogin;
                }
                else if (strFastLogin == ((int)E_FastLoginState.eBinded).ToString())
                {
                    m_eFastLoginState = E_FastLoginState.eBinded;
                }
                else
                {
                    m_eFastLoginState = E_FastLoginState.eNever;
                }

            }
            else
            {
                m_eFastLoginState = E_FastLoginState.eNever;
            }
        }
    }

    public static E_FastLoginState GetFastLoginState()
    {
        return m_eFastLoginState;
    }

    public static void SaveLoginInfo()
    {
        // Fast login saves only the fast-login state. Normal and register logins save the account
        // through SavePlayerInfo1 with bIsMD5 true, because m_strPasswordMD5 already holds the
        // hash. Any other login type saves nothing.
        switch (m_loginType)
        {
            case E_LoginType.FastLogin:
                PlayerInfo.SaveFastLoginInfo(E_FastLoginState.eFastLogin); break;
            case E_LoginType.NomalLogin:
            case E_LoginType.RegisterLogin:
                PlayerInfo.SavePlayerInfo1(PlayerInfo.m_strAccount, PlayerInfo.m_strPasswordMD5, true, m_bRemenberPassword);
                break;
            default:
                break;
        }
    }

    //============================================================================================================
    //备选账号
    //============================================================================================================
    public static void UpdateSaveValidate(string strIP, int iPort, int iSid)
    {
        // The address is copied into a zero-filled 64-byte buffer and cut at 64 bytes before the
        // byte overload turns it back into a string.
        byte[] bufferIP = new byte[64];
        byte[] bufferIP2 = Encoding.UTF8.GetBytes(strIP);
        Array.Copy(bufferIP2, bufferIP, bufferIP2.Length > bufferIP.Length ? bufferIP.Length : bufferIP2.Length);

        UpdateSaveValidate(bufferIP, iPort, iSid);
    }

    public static void UpdateSaveValidate(byte[] bIP, int iPort, int iSid)
    {
        int iIndex = -1;
        // Creates four empty slots on first use when LoadSaveValidate has not run.
        if (m_savedValidate == null)
        {
			m_savedValidate = new SaveValidate[4];
            for (int i = 0; i < MAX_SAVE_SERVER_NUM; ++i)
            {
                m_savedValidate[i].cAddr = string.Empty;
            }
        }

        string strIP = ChatInput.BytesToString(bIP);
        // A slot with the same port, server id and address is reused, which moves a known server
        // up to the newest rank.
        for (int i = 0; i < m_savedValidate.Length; ++i)
        {
            if (m_savedValidate[i].wPort == iPort &&
				iSid == m_savedValidate[i].iSid && 
				strIP == m_savedValidate[i].cAddr)
            {
                iIndex = i;
                break;
            }
        }

        // Otherwise the slot with the smallest iIndex is replaced, the first one on ties. Empty
        // slots have iIndex 0, while stored ones get at least 1, so empty slots are filled before
        // any server is evicted.
        if (iIndex == -1)
        {
            int iMin = 0;
            for (int i = 0; i < m_savedValidate.Length; ++i)
            {
                if (i == 0)
                {
                    iMin = m_savedValidate[i].iIndex;
                    iIndex = i;
                }
                else
                {
                    if (m_savedValidate[i].iIndex < iMin)
                    {
                        iMin = m_savedValidate[i].iIndex;
                        iIndex = i;
                    }
                }
            }
        }

        // The chosen slot is stamped one above the current largest iIndex. Example: indices 4, 0,
        // 2, 3 and a new server: slot 1 is used and gets 5.
        int iMax = 0;
        for (int i = 0; i < m_savedValidate.Length; ++i)
        {
            if (m_savedValidate[i].iIndex > iMax)
            {
                iMax = m_savedValidate[i].iIndex;
            }
        }

        m_savedValidate[iIndex].cAddr = strIP;
        m_savedValidate[iIndex].wPort = (ushort)iPort;
        m_savedValidate[iIndex].iIndex = (iMax + 1);
		m_savedValidate[iIndex].iSid = iSid;

		byte[] buffer = Converter.Structs2Bytes<SaveValidate>(m_savedValidate);
		// The file name ends in m_validate.iUserID, so each user has a separate list and
		// m_validate must be set before this runs; all four slots are written each time.
		ToolFile.SaveByte(string.Empty, SAVED_VALIDATE_INFO_FILE + m_validate.iUserID, buffer);       
    }

    public static void LoadSaveValidate()
    {
		byte[] buffer = ToolFile.ReadByte(string.Empty, SAVED_VALIDATE_INFO_FILE + m_validate.iUserID);

        // With no file, the list starts as four empty slots.
        if (buffer == null)
        {
			m_savedValidate = new SaveValidate[4];
            for (int i = 0; i < MAX_SAVE_SERVER_NUM; ++i)
            {
                m_savedValidate[i].cAddr = string.Empty;
            }
            return;
        }

		// Only a file of exactly four records is accepted.
		if(buffer.Length == (Marshal.SizeOf(typeof(SaveValidate)) * 4))
        {
			m_savedValidate = Converter.Bytes2Structs<SaveValidate>(buffer, 0);

			// Later copies of the same address, server id and port are blanked, including iIndex
			// 0, so they become the first slots to be overwritten.
			for (int i = 0; i < MAX_SAVE_SERVER_NUM - 1; ++i)
			{
				for (int j = i+1; j < MAX_SAVE_SERVER_NUM; ++j)
				{
					if (m_savedValidate[i].cAddr == m_savedValidate[j].cAddr &&
						m_savedValidate[i].iSid == m_savedValidate[j].iSid &&
						m_savedValidate[i].wPort == m_savedValidate[j].wPort)
					{
						m_savedValidate[j].cAddr = string.Empty;
						m_savedValidate[j].iSid = 0;
						m_savedValidate[j].wPort = 0;
						m_savedValidate[j].iIndex = 0;
					}
				}
			}
        }
        else
        {
			// A file of any other length is logged, replaced by four empty slots, and deleted.
			Debug.LogError("error lenght = " + buffer.Length);
			m_savedValidate = new SaveValidate[4];
            for (int i = 0; i < MAX_SAVE_SERVER_NUM; ++i)
            {
                m_savedValidate[i].cAddr = string.Empty;
            }
			ToolFile.DeleteFile(string.Empty, SAVED_VALIDATE_INFO_FILE + m_validate.iUserID);
        }
    }

    public static void SaveFastLoginServer(string strIP, int iPort)
    {
        //看是否存在文件
        if (strIP == m_fastLoginServer.cAddr && iPort == m_fastLoginServer.wPort)
        {
            return;
        }

        // An unchanged address and port return above without touching the file; otherwise the
        // single record is overwritten with iIndex 0, and its earlier iSid stays as it was.
        m_fastLoginServer.cAddr = strIP;
        m_fastLoginServer.wPort = (ushort)iPort;
        m_fastLoginServer.iIndex = 0;
        byte[] buffer = Converter.Struct2Bytes<SaveValidate>(m_fastLoginServer);
        ToolFile.SaveByte(string.Empty, FAST_LOGIN_SERVER, buffer);
		Debug.Log("SaveFastLoginServer:" + strIP +":" + m_fastLoginServer.wPort);
    }

    public static void LoaFastLoginServer()
    {
        byte[] buffer = ToolFile.ReadByte(string.Empty, FAST_LOGIN_SERVER);
        // A missing file, or one whose length is not exactly one record, leaves m_fastLoginServer
        // as it was.
        if (buffer == null || buffer.Length != Marshal.SizeOf(typeof(SaveValidate)))
        {
			return;
        }

        m_fastLoginServer = Converter.Bytes2Struct<SaveValidate>(buffer);
    }

    public static void LoadAllInfo()
    {
        // Loads the saved accounts, then the fast-login state, then the fast-login server;
        // LoadSaveValidate is not called here because its file name needs m_validate.iUserID.
        LoadPlayerInfo1();
        LoadFirstFastLogin();
        LoaFastLoginServer();
    }

    public static bool HasSavedAccount()
    {
        if (m_strAccount == null || m_strAccount == string.Empty)
        {
            return false;
        }

        return true;
    }

    public static bool HasSavedPsw()
    {
        // Reflects only the remember flag, not whether a password hash is present.
        if (m_bRemenberPassword)
        {
            return true;
        }

        return false;
    }

    //账号密码检查
    public static E_AccountPasswordError CheckAccountPassword(string strAccount, string strPassword, string strRePassword = null)
    {
        E_AccountPasswordError eError = E_AccountPasswordError.eNoError;

        // Rules are checked in a fixed order and the first failure is returned: account length,
        // account characters, password length, Chinese characters in the password, then the
        // confirmation. Example: a 4-character account gives eAccountToShort even if the password
        // is also wrong.
        if (strAccount.Length < ACCOUNT_LONG_MIN)
        {
            eError = E_AccountPasswordError.eAccountToShort;
            return eError;
        }

        if (strAccount.Length > ACCOUNT_LONG_MAX)
        {
            eError = E_AccountPasswordError.eAccountToLong;
            return eError;
        }

		if(!ToolString.IsValid(ref strAccount))
			{
			eError = E_AccountPasswordError.eAccountFail;
			return eError;
				}
        if (strPassword.Length < PASSWORD_LONG_MIN)
        {
            eError = E_AccountPasswordError.ePasswordToShort;
            return eError;
        }

        if (strPassword.Length > PASSWORD_LONG_MAX)
        {
            eError = E_AccountPasswordError.ePasswordToLong;
            return eError;
        }

        if (ToolString.IsHaveChinese(ref strPassword))
        {
            eError = E_AccountPasswordError.ePasswordFail;
            return eError;
        }

        // A null confirmation skips this comparison, so a caller can check an account and password
        // with only two arguments.
        if (strRePassword != null && strRePassword != strPassword)
        {
            eError = E_AccountPasswordError.ePasswordDiffrent;
            return eError;
        }
        return eError;
    }
}

/// <summary>
/// Spins this GameObject about the axis m_fasion by m_angle degrees per second; an angle left at 0
/// becomes 30 at Start.
/// </summary>
public class Ramotion : MonoBehaviour
{
    public float m_angle;
    public Vector3 m_fasion;

    void Start()
    {
        if (m_angle == 0.0f)
        {
            m_angle = 30.0f;
        }
    }

    void Update()
    {
        // Scaling by Time.deltaTime keeps the turning speed the same at any frame rate.
        transform.Rotate(m_fasion, m_angle * Time.deltaTime);
    }

}
