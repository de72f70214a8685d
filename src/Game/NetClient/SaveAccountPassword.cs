/*
 * Fixed-layout saved account record: sequential fields with 4-byte packing, two 32-character
 * inline strings, then two ints.
 */
using System.Runtime.InteropServices;

//手机账号密码保存
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct SaveAccountPassword
{
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)] 
    public string cUserAccount;       //用户账号
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)] 
    public string cUserPassWord;      //用户密码
    public int bSavePassWord;             //是否保存密码
    public int iIndex;                    //保存顺序

    /// <summary>
    /// Assigns all four fields, as a struct constructor must before returning.
    /// </summary>
    public SaveAccountPassword(string bName,string bPassword,int iSavePassWord,int iIndex)
    {
        cUserAccount = bName;
        cUserPassWord = bPassword;
        bSavePassWord = iSavePassWord;
        this.iIndex = iIndex;
    }
}
