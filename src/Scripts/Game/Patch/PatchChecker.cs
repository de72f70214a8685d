/*
 * Runs the launcher's update check. Start clears any cached version list and connects a socket to
 * the patch host. Once connected it sends a version-validate request and parses the reply to
 * choose between no update, a full package, a diff patch or an app package. Each step is reported
 * through uiStatus, which PatchUI applies on its own next Update. The downloaded version list is
 * read as INI to select a PatchFileInfo. Update then sees the new patchInfo and calls AskDownload,
 * and the button handlers start the Updater. Timeouts are scheduled with Invoke or InvokeRepeating
 * and cancelled by name when the socket connects, replies or fails.
 */
using System;
using System.IO;
using System.Net;
using System.Collections.Generic;

using UnityEngine;
using Object = UnityEngine.Object;

public class PatchChecker : MonoBehaviour
{
    /// <summary>
    /// These suffixes match INI keys in bg_ConfirmPatch, and AskDownload uses the app suffix to
    /// tell an app package from a resource patch.
    /// </summary>
    public const string patchExtension = ".dat";
    public const string apkExtension = ".apk";

    /// <summary>
    /// Local name of the downloaded version list. Start deletes it, so each launch normally fetches
    /// a fresh copy.
    /// </summary>
    private const string V_FILE = "v.bytes";
    private const string PATCH_FILE = "patch.dat";
    private const string APP_FILE = "aot.apk";

    /// <summary>
    /// In seconds. Used both as the connect timeout and as the interval between request retries.
    /// </summary>
    private const float TIME_OUT = 10.0f;
    /// <summary>
    /// The request is sent at most three times: once on connect and, because RequestTimeOut fails
    /// when its counter reaches 3, twice more at 10 s and 20 s. The failure comes at 30 s.
    /// </summary>
    private const int maxRetryCount = 3;
    

    /// <summary>
    /// The file chosen from the version list, or null when nothing needs fetching. Update polls it
    /// to start AskDownload.
    /// </summary>
    private PatchFileInfo patchInfo;


    private bool mConnected;

    /// <summary>
    /// True when the local resource version is lower than or equal to the remote one. It reads
    /// remoteInfo, which stays default-constructed until a reply has been parsed.
    /// </summary>
    public static bool underVersion
    {
        get
        {
            return GameLauncher.ResourceVer <= remoteInfo.iVersion;
        }
    }

	/// <summary>
	/// The order matters: PatchUI.SetStatus shows its dialog box for every value from
	/// UPDATE_CHECKERR onward by integer comparison. PatchUI also treats NONE as "no pending
	/// status".
	/// </summary>
	public enum UIStatus
	{
        BEYOND_DATE,
        UP_TO_DATE,        
        NONE,

		VERIFYING,
		VERIFY_FAIL,
        UPDATE_IDLE,
        UPDATE_CONNECTING,

		UPDATE_CHECKING,		
        UPDATE_INTRO,
		UPDATE_ASK_RES,       
		UPDATE_RES,
		UPDATE_ASK_APP,
		UPDATE_APP,
        UPDATE_ASK_STORAGE,
        
		UPDATE_DECOMPRESS,
        UPDATE_APP_FINISH,
        UPDATE_MD5,

        UPDATE_CHECKERR,        
        UPDATE_FILE_ERR,
        UPDATE_DEC_ERR,
		UPDATE_FAIL,    
        UPDATE_DEMAND,
    };

    /// <summary>
    /// Selects which INI section bg_DoneV reads. NEW is set when the server gives no art address,
    /// PATCH for diff patches and FULL otherwise.
    /// </summary>
    private enum DLType
    {
        NEW,
        FULL,
        PATCH,
    }

    /// <summary>
    /// Replaced as a whole by ParseVersionValidate, so underVersion compares against a default
    /// value until the reply arrives.
    /// </summary>
    public static CMD_PS_VersionValidateFinsh remoteInfo = new CMD_PS_VersionValidateFinsh();
	
	/// <summary>
	/// The setter hands the status to PatchUI through nextStatus, which PatchUI applies one frame
	/// later and then resets. If the status is set twice in one frame, only the last value is
	/// shown.
	/// </summary>
	public UIStatus uiStatus
    {
        get
        {
            return mStatus;
        }
        set
        {
            Log(">" + value + "<");
            mStatus = value;
            launcher.uiPatch.nextStatus = mStatus;
        }
    }
    private UIStatus mStatus = UIStatus.VERIFYING;

    /// <summary>
    /// This overload sets the error number that PatchUI appends to the UPDATE_FAIL text. The string
    /// overload below sets a word that replaces the table text.
    /// </summary>
    void SetUIStatus(UIStatus status, PatchUI.ERRNO err = PatchUI.ERRNO.NOError)
    {
        uiStatus = status;
        launcher.uiPatch.errno = err;
    }

    void SetUIStatus(UIStatus status, string exWord = "")
    {
        uiStatus = status;
        launcher.uiPatch.nextStatusWord = exWord;
    }

    private CCSocket socket = new CCSocket();
    /// <summary>
    /// True once the validate request has been sent on the current connection. Check clears it
    /// before connecting.
    /// </summary>
    private bool bOnConnected
    {
        get
        {
            return mConnected;
        }
        set
        {
            mConnected = value;
        }
    }
    public static string IsDebug = null;
    private DLType downloadType
    { 
        get
        {
            return mdlType; 
        }
        set
        { 
            mdlType = value;
            Debug.Log("DLType = " + mdlType);
        }
    }
    private DLType mdlType = DLType.PATCH;
	private Updater updater = new Updater();
    private string currHost;

    private void Log(string log)
    {
        UnityEngine.Debug.Log(string.Format("[CHECKER] >> {0}", log));
    }
    /// <summary>
    /// Directory part of the version-list URL. Patch names from the list are appended to it with a
    /// slash.
    /// </summary>
    private string PathRemotePatches;

    private GameLauncher launcher;

    /// <summary>
    /// Requires a GameLauncher on the same object. Deleting the old version list forces
    /// ParseVersionValidate to download it again.
    /// </summary>
    private void Start()
    {        
        launcher = GetComponent<GameLauncher>();
        if (!Directory.Exists(launcher.PathLocalPatches)) Directory.CreateDirectory(launcher.PathLocalPatches);
        string local_v = Path.Combine(launcher.PathLocalPatches, V_FILE);
        if (File.Exists(local_v)) File.Delete(local_v);
        // Stored as "host:port"; Check splits it back into its two parts.
        currHost = string.Format("{0}:{1}", VersionDefine.hostPatches, VersionDefine.m_dwPlatServerPort);

        //Add Debug Looper
        gameObject.AddComponent<GUILooper>();

        Check(currHost);
    }

    private int retryCount = 0;

    /// <summary>
    /// Scheduled by Check. Update cancels it once the socket reports connected or an error.
    /// </summary>
    private void ConnectTimeOut()
    {
        Log("Connect TIMEOUT.");        
        SetUIStatus(UIStatus.UPDATE_FAIL, PatchUI.ERRNO.ConnectTimeOut);
        socket.Close();        
    }
    /// <summary>
    /// Repeats every TIME_OUT seconds from the first connected frame. It resends the request until
    /// the retry limit, then fails and stops all pending invokes.
    /// </summary>
    private void RequestTimeOut()
    {
        retryCount ++;
        Log(string.Format("Request TIMEOUT.({0})",retryCount));
        if (retryCount < maxRetryCount)
        {
            StartVersionValidate();
        }
        else
        {
            SetUIStatus(UIStatus.UPDATE_FAIL, PatchUI.ERRNO.RequestTimeOut);
            socket.Close();
            CancelInvoke();
            retryCount = 0;  
        }
    }

    /// <summary>
    /// Polls the socket state once per frame and drives the exchange from there.
    /// </summary>
    private void Update()
    {
        object nmsg = null;
        switch (socket.GetNS())
        {
            case NetState.NSConnecting:
                break;
            case NetState.NSConnected:
                CancelInvoke("ConnectTimeOut");
                // On the first connected frame the request is sent and the retry timer starts; on
                // later frames the code only looks for a reply.
                if (!bOnConnected)
                {
                    bOnConnected = true;
                    retryCount = 0;
                    StartVersionValidate();
                    uiStatus = UIStatus.UPDATE_CHECKING;
                    InvokeRepeating("RequestTimeOut", TIME_OUT, TIME_OUT);
                }
                else if (socket.GetNetMes(ref nmsg))
                {
                    // The socket is closed after the first message whatever its IDs; only a reply
                    // with the same IDs the request used is parsed.
                    socket.Close();
                    CancelInvoke("RequestTimeOut");

                    CMD_Net_Mes msg = (CMD_Net_Mes)nmsg;
                    Debug.Log("PS MSG: " + msg.dwMainID + ", " + msg.dwSubID);

                    if (msg.dwMainID == 20001 && msg.dwSubID == 64)
                    {
                        ParseVersionValidate(msg.byteData);
                    }
                }
                break;
            case NetState.NSNetError:
            case NetState.NSNetInvalid:
                CancelInvoke("ConnectTimeOut");
                CancelInvoke("RequestTimeOut");
                socket.Close();
                break;
            case NetState.NSNetClose:
                // After a reply uiStatus has already moved on, so a close counts as a failure only
                // while still connecting or checking.
                if (uiStatus == UIStatus.UPDATE_CONNECTING || uiStatus == UIStatus.UPDATE_CHECKING)
                    uiStatus = UIStatus.UPDATE_CHECKERR;
                break;
        }

        // patchInfo may be set from an Updater callback. The Enqueued flag makes AskDownload run
        // once per selected file.
        if (patchInfo != null)
        {
            if (!patchInfo.Enqueued)
            {
                patchInfo.Enqueued = true;
                AskDownload();
            }
        }        
    }
    
    void OnApplicationQuit()
    {
        updater.DLStop();
    }

    /// <summary>
    /// Packs the local resource version, machine account and vendor channel into the request
    /// struct. It sends the request and then arms the receive.
    /// </summary>
    void StartVersionValidate()
    {
        CMD_PS_VersionValidate v = new CMD_PS_VersionValidate();
        v.iVersion = GameLauncher.ResourceVer;
        v.cMachineID = PlayerInfo.GetMachineAccount();
        v.iChannleID = (int)VersionDefine.m_vandorID;

        byte[] buffer = Converter.Struct2Bytes(v);
        socket.Send(20001, 64, buffer, (uint)buffer.Length, true, false);
        socket.Receive();

        Log(string.Format("Ver Validate: Vandor={0}; Version={1}", v.iChannleID, v.iVersion));
    }

    void ParseVersionValidate(byte[] nbytes)
    {
        remoteInfo = Converter.Bytes2Struct<CMD_PS_VersionValidateFinsh>(nbytes);
        string pathArtRes = Converter.RealTrim(ref remoteInfo.cArtAddress);
        string pathThunk = Converter.RealTrim(ref remoteInfo.cThunkAddress);

        // Versions pack the major number in the high 16 bits and the minor number in the low 16
        // bits. For example, 65538 logs as 1.2.
        Log(string.Format("Verion Info:\nRemote\t[{0}.{1}({2})]\nLocal\t[{3}.{4}({5}]\nFull\t\t{6}\nDiff\t\t{7}",
            (remoteInfo.iVersion >> 16) & 0xFFFF, remoteInfo.iVersion & 0xFFFF, remoteInfo.iVersion,
            (GameLauncher.ResourceVer >> 16) & 0xFFFF, GameLauncher.ResourceVer & 0xFFFF, GameLauncher.ResourceVer,
            pathThunk, pathArtRes));

        string urlInfo = string.Empty;
        // Remote is newer: with no art address a NEW list is fetched from the thunk address. If
        // the bundle list exists, the diff list comes from the art address, unless the update
        // method is "sdk", which stops at UPDATE_DEMAND. Otherwise a FULL list comes from the
        // thunk address.
        if (GameLauncher.ResourceVer < remoteInfo.iVersion)
        {
            if (string.IsNullOrEmpty(pathArtRes))
            {
                urlInfo = pathThunk;
                downloadType = DLType.NEW;
            }
            else if (File.Exists(AssetBundleLoader.bundleListPath))
            {
                urlInfo = pathArtRes;
                if (launcher.uiPatch.UpdateMethod == "sdk")
                {
                    uiStatus = UIStatus.UPDATE_DEMAND;
                    return;
                }
                downloadType = DLType.PATCH;
            }
            else  //patch不存在；客户端需要重装
            {
                urlInfo = pathThunk;
                downloadType = DLType.FULL;
            }
        }
        else if (GameLauncher.ResourceVer > remoteInfo.iVersion)
        {
            uiStatus = UIStatus.BEYOND_DATE;
            return;
        }
        else
        {
            // Equal versions still fetch the full list, so bg_DoneV can look for EXTRA packages or
            // a newer app package.
            urlInfo = pathThunk;
            downloadType = DLType.FULL;
        }

        // The URL is cut at its last slash, so "a/b/v.bytes" gives "a/b". A URL with no slash
        // fails with EmptyUri.
        int idx = urlInfo.LastIndexOf('/');
        if (idx >= 0)
        {
            PathRemotePatches = urlInfo.Substring(0, idx);

            string local_v = Path.Combine(launcher.PathLocalPatches, V_FILE);
            // Start deleted the local list, so normally it is downloaded. An existing file is
            // passed straight to bg_DoneV.
            if (!File.Exists(local_v))
            {
                uiStatus = UIStatus.UPDATE_INTRO;
                updater.DLReset();
                updater.DLEnqueue(local_v, urlInfo);
                updater.DLStart(null, bg_DoneV, bg_FinishAll);
            }
            else
            {
                bg_DoneV(local_v, null);
            }
        }
        else
        {
            Log("Wrong url !!");
            SetUIStatus(UIStatus.UPDATE_FAIL, PatchUI.ERRNO.EmptyUri);
        }
    }

    void AskDownload()
    {
        // A file already on disk with a matching MD5 goes straight to its done handler; otherwise
        // the stale file is removed and the user is asked. Any AssetBundleLoader singleton then
        // runs TransferAll in a coroutine.
        if (patchInfo.name.EndsWith(apkExtension))
        {
            string local_d = Path.Combine(launcher.dirApkToInstall, APP_FILE);
            if (File.Exists(local_d) && CMD5.MD5File(local_d) == patchInfo.md5)
            {
                bg_DoneAPK(local_d, null);
            }
            else
            {
                File.Delete(local_d);
                uiStatus = UIStatus.UPDATE_ASK_APP;
            }
        }
        else
        {
            string local_d = Path.Combine(launcher.PathLocalPatches, PATCH_FILE);
            if (File.Exists(local_d) && CMD5.MD5File(local_d) == patchInfo.md5)
            {
                bg_DonePatches(local_d, null);
            }
            else
            {
                File.Delete(local_d);
                uiStatus = UIStatus.UPDATE_ASK_RES;
            }
        }

        if (AssetBundleLoader.Singleton)
        {
            StartCoroutine(AssetBundleLoader.Singleton.TransferAll());
        }            
    }

    /// <summary>
    /// Reached from the left button or from PatchUI's auto-confirm on wifi. Setting wifiConfirm
    /// makes later ask states confirm themselves. In any other state the default branch restarts
    /// the whole check against currHost.
    /// </summary>
    void OnButtonConfirm()
    {        
        switch (uiStatus)
        {
            case UIStatus.UPDATE_ASK_RES:
                string local_d1 = Path.Combine(launcher.PathLocalPatches, PATCH_FILE);
                launcher.uiPatch.wifiConfirm = true;
                uiStatus = UIStatus.UPDATE_RES;
                updater.DLReset();
                updater.DLEnqueue(local_d1, PathRemotePatches + "/" + patchInfo.name);
                updater.DLStart(bg_ProgressPatches, bg_DonePatches, bg_FinishPatches);
                break;
            case UIStatus.UPDATE_ASK_APP:
                string local_d2 = Path.Combine(launcher.dirApkToInstall, APP_FILE);
                launcher.uiPatch.wifiConfirm = true;
                uiStatus = UIStatus.UPDATE_APP;
                updater.DLReset();
                updater.DLEnqueue(local_d2, PathRemotePatches + "/" + patchInfo.name);
                updater.DLStart(bg_ProgressAPK, bg_DoneAPK, bg_FinishAll);
                break;
            default:
                Check();
                break;
        }
    }
    void OnButtonCancel()
    {
        Application.Quit();
        
    }
    /// <summary>
    /// In the finished-download state it installs the package and quits. In the storage state it
    /// only quits.
    /// </summary>
    void OnButtonOK()
    {
        if (uiStatus == UIStatus.UPDATE_APP_FINISH)
        {
            string localPath = Path.Combine(launcher.dirApkToInstall, APP_FILE);
            if (File.Exists(localPath))
            {
                SetupApk.Install(localPath);
                Application.Quit();
            }
            else
            {
                Log(string.Format("APP NOT FOUND at: {0}", localPath));
            }
        }
		else if (uiStatus == UIStatus.UPDATE_ASK_STORAGE)
		{
			Application.Quit();
		}
    }

    /// <summary>
    /// Takes the first key in the section that ends with the suffix, in dictionary enumeration
    /// order. If no key matches, patchInfo is left as it was.
    /// </summary>
    private void bg_ConfirmPatch(INIParser ini, string seg, string suffix)
    {
        Dictionary<string, string> dict = ini[seg];
        if (dict != null && dict.Count > 0)
        {
            foreach (KeyValuePair<string, string> kv in dict)
            {
                if (kv.Key.EndsWith(suffix))
                {
                    patchInfo = new PatchFileInfo(kv.Key, kv.Value);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Called by the Updater or directly with an existing file. It clears patchInfo, reads the INI
    /// and selects at most one file. A null result leads to UP_TO_DATE, which launches the game.
    /// Exceptions inside the try are only logged, and the list file is deleted afterwards.
    /// </summary>
    void bg_DoneV(string path, Exception e)
    {
        if (e == null)
        {
            try{

				patchInfo = null;

				if (string.IsNullOrEmpty(path) || !File.Exists(path))
				{
					SetUIStatus(UIStatus.UPDATE_FAIL,  PatchUI.ERRNO.VBytesNotExists);
					throw e;
				}

				INIParser ini = new INIParser(File.ReadAllText(path));
				switch (downloadType)
				{		
					case DLType.NEW:
						if (GameLauncher.ResourceVer < remoteInfo.iVersion)
						{
							bg_ConfirmPatch(ini, "FULL", patchExtension);
						}
						else if (VersionDefine.APK_VER < remoteInfo.iVersion)
						{
							bg_ConfirmPatch(ini, "FULL", apkExtension);
						}
						break;
					case DLType.FULL:
						// A resource version of 0 gets the full resource package.
						if (GameLauncher.ResourceVer == 0)
						{	
							bg_ConfirmPatch(ini, "FULL", patchExtension);
						}
						else
						{
							// EXTRA keys end in ".N", where N is the extra version; for example,
							// "pack.5" gives 5. The first key with N above ExtraVer ends the loop
							// even when its leading "*" keeps it out of non-debug builds. A suffix
							// that isn't a number makes int.Parse throw, and that is only logged.
							Dictionary<string, string> dict = ini["EXTRA"];
							if (dict != null && dict.Count > 0)
							{
								foreach (KeyValuePair<string, string> kv in dict)
								{
									int exVer = int.Parse(kv.Key.Substring(kv.Key.LastIndexOf('.') + 1));
									if (GameLauncher.ExtraVer < exVer)
									{
										if (!kv.Key.StartsWith("*") || Test.IsDebug())
										{
											string key = kv.Key.TrimStart(new char[]{'*'});
											patchInfo = new PatchFileInfo(key, kv.Value);
										}
										break;
									}
								}
							}
						}
						// An app package is considered only when no resource file was chosen.
						if (patchInfo == null && VersionDefine.APK_VER < remoteInfo.iVersion)
						{
							bg_ConfirmPatch(ini, "FULL", apkExtension);
						}
						break;
					case DLType.PATCH:
						if (GameLauncher.ResourceVer < remoteInfo.iVersion)
						{
							bg_ConfirmPatch(ini, "DIFF", patchExtension);
						}
						else if (VersionDefine.APK_VER < remoteInfo.iVersion)
						{
							bg_ConfirmPatch(ini, "FULL", apkExtension);
						}
						break;
					default:
						break;
				}

				if (patchInfo == null)
				{
					uiStatus = UIStatus.UP_TO_DATE;
				}
				else
				{
					Log(string.Format("Need: {0} of {1}", patchInfo.name, remoteInfo.iVersion));
				}		

			}catch(Exception ae){
				Log(ae.Message);
			}

            File.Delete(path);
        }
        else
        {
            bg_HandleDownloadException(e);
        }
    }

    void bg_ProgressPatches(int nCurr, int nTotal, long current, long total)
    {
        // Fills the pending progress fraction and a detail such as "1 of 1:…/…" that PatchUI
        // applies on its next frame.
        launcher.uiPatch.nextProgress = (float)current / total;
        launcher.uiPatch.nextDetail = "" + nCurr + " of " + nTotal + ":" + GlobalMethod.Fmt2enUS(current) + "/" + GlobalMethod.Fmt2enUS(total);
    }
    /// <summary>
    /// On an MD5 match the path is handed to the launcher for unpacking. Otherwise the file is
    /// deleted, the failure is shown and it is reported to the current host.
    /// </summary>
    void bg_DonePatches(string path, Exception e)
    {
        if (e == null)
        {
            Log(string.Format("Done: {0}", path));

            if (CMD5.MD5File(path) == patchInfo.md5)
            {
                launcher.strReadyForUnpack = path;
            }
            else
            {
                File.Delete(path);
                SetUIStatus(UIStatus.UPDATE_FAIL, PatchUI.ERRNO.MD5SumPatchFail);
                launcher.Reporter.Report(currHost, string.Format("MD5 Fail: {0}", patchInfo.name));
            }
        }
        else
        {
            bg_HandleDownloadException(e);
        }
    }
    void bg_FinishPatches(bool bSuc)
    {
        
    }

    void bg_ProgressAPK(int nCurr, int nTotal, long current, long total)
    {
        bg_ProgressPatches(nCurr, nTotal, current, total);
    }
    /// <summary>
    /// On an MD5 match UPDATE_APP_FINISH shows the OK button, which installs the package.
    /// </summary>
    void bg_DoneAPK(string path, Exception e)
    {
        if (e == null)
        {
            Log(string.Format("Done: {0}", path));

            if (CMD5.MD5File(path) == patchInfo.md5)
            {
                uiStatus = UIStatus.UPDATE_APP_FINISH;
            }
            else
            {
                File.Delete(path);
                SetUIStatus(UIStatus.UPDATE_FAIL, PatchUI.ERRNO.MD5SumApkFail);
                launcher.Reporter.Report(currHost, string.Format("MD5 Fail: {0}", patchInfo.name));
            }
        }
        else
        {
            bg_HandleDownloadException(e);
        }
    }
    void bg_FinishAll(bool bSuc)
    {

    }

    /// <summary>
    /// An IOException opens the storage dialog with the exception message as its text; any other
    /// error is a plain download failure.
    /// </summary>
    void bg_HandleDownloadException(Exception e)
    {
        if (e is IOException)
        {
            SetUIStatus(UIStatus.UPDATE_ASK_STORAGE, e.Message);            
        }
        else
        {
            SetUIStatus(UIStatus.UPDATE_FAIL, PatchUI.ERRNO.DownloadPatchesFail);
        }
    }

    /// <summary>
    /// name is the INI key with any "*" removed, and md5 is its value, compared against
    /// CMD5.MD5File.
    /// </summary>
    private class PatchFileInfo
    {
        public PatchFileInfo(string name, string md5)
        {
            this.name = name;
            this.md5 = md5;
            tmpName = name + ".DL";
            Enqueued = false;
        }

        public string name;
        public string md5;
        public string tmpName;
        public bool Enqueued;
    };


    

    /// <summary>
    /// A null host reuses currHost; any other host replaces it. "abc:8000" splits into host and
    /// port, and because "abc" doesn't parse as an IP the connection goes through ConnectHost. If
    /// there is no port part, the platform host and port are used.
    /// </summary>
    public void Check(string patchHost = null)
    {
        uiStatus = UIStatus.NONE;
        socket.Close();

        bool bHostIsIP = true;
        if (patchHost == null)
        {
            patchHost = currHost;
        }
        else
        {
            currHost = patchHost;
        }

        string ip = VersionDefine.hostPlatform;
        uint port = VersionDefine.m_dwPlatPort;
        if (!string.IsNullOrEmpty(currHost))
        {
            string[] host = currHost.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
            if (host != null && host.Length > 1)
            {
                ip = host[0];
                port = uint.Parse(host[1]);
            }
            try
            {
                IPAddress.Parse(ip);
            }
            catch
            {
                bHostIsIP = false;
            }
        }

        bOnConnected = false;                        
        // The timeout is armed before connecting; Update cancels it when the socket connects.
        Invoke("ConnectTimeOut", TIME_OUT);
        uiStatus = UIStatus.UPDATE_CONNECTING;
        if (bHostIsIP)
            socket.ConnectIP(ip, (int)port);
        else
            socket.ConnectHost(ip, (int)port);
    }    
}
