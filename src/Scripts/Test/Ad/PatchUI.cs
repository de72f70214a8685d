/*
 * Shows the patch screen. PatchChecker writes the pending fields (nextStatus, nextProgress,
 * nextDetail, errno). Update applies each one on the next frame and resets it. SetStatus decides
 * which dialog buttons show and picks text from dictStatusString; the up-to-date states launch the
 * game. Button clicks are forwarded by message name to the GameLauncher object, where PatchChecker
 * handles them.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class PatchUI : MonoBehaviour
{
    /// <summary>
    /// The integer value is appended in parentheses to the UPDATE_FAIL text, so reordering changes
    /// the shown codes; ConnectTimeOut, for example, shows "(4)".
    /// </summary>
    public enum ERRNO
    {
        NOError,
        EmptyUri,
        VBytesNotExists,
        ParseVBytesError,
        ConnectTimeOut,
        RequestTimeOut,
        DownloadFail,
        DownloadPatchesFail,
        MD5SumPatchFail,
        MD5SumApkFail,
    };

    private string updateMethod;
    /// <summary>
    /// Read from ResData on first use and cached. An empty result is read again on each call. The
    /// value "sdk" switches the wording and makes PatchChecker stop at UPDATE_DEMAND.
    /// </summary>
    public string UpdateMethod
    {
        get
        {
            if (string.IsNullOrEmpty(updateMethod))
            {
                updateMethod = ResData.getString("setting.updateMethod", string.Empty);
            }
            return updateMethod;
        }
    }

    /// <summary>
    /// A new map is built on every call. Only statuses that SetStatus handles reach the lookup, and
    /// each of them has an entry.
    /// </summary>
    private XMap<int, string> dictStatusString
    {
        get
        {
            if (UpdateMethod == "sdk")
            {
                return new XMap<int, string> 
                {
                    { (int)PatchChecker.UIStatus.BEYOND_DATE, "This version is higher then the latest...Launching"},
                    { (int)PatchChecker.UIStatus.UP_TO_DATE, "正在启动游戏"},
                    { (int)PatchChecker.UIStatus.VERIFYING, "正在检测资源包数据..."},
                    { (int)PatchChecker.UIStatus.VERIFY_FAIL, "检测资源失败!"},
                    { (int)PatchChecker.UIStatus.UPDATE_IDLE, "检测资源完成，空闲状态"},
                    { (int)PatchChecker.UIStatus.UPDATE_CONNECTING, "正在连接..."},
                    { (int)PatchChecker.UIStatus.UPDATE_CHECKING, "正在检查资源..."},
                    { (int)PatchChecker.UIStatus.UPDATE_INTRO, "正在检查资源..."},
                    { (int)PatchChecker.UIStatus.UPDATE_ASK_RES, "推荐使用WLAN下载，检测到您当前WLAN还未打开或连接，是否继续下载？"},
                    { (int)PatchChecker.UIStatus.UPDATE_RES, "正在下载最新资源..."},
                    { (int)PatchChecker.UIStatus.UPDATE_ASK_APP, "推荐使用WLAN下载，检测到您当前WLAN还未打开或连接，是否继续下载？"},
                    { (int)PatchChecker.UIStatus.UPDATE_APP, "正在下载最新资源..."},
                    { (int)PatchChecker.UIStatus.UPDATE_ASK_STORAGE, "您的手机剩余储存空间不足，请清理出足够的内存空间后再安装！"},
                    { (int)PatchChecker.UIStatus.UPDATE_DECOMPRESS, "正在解压资源...\n（不产生任何流量！）"},
                    { (int)PatchChecker.UIStatus.UPDATE_APP_FINISH, "安装包下载完成！"},
                    { (int)PatchChecker.UIStatus.UPDATE_MD5, "正在检验补丁文件..."},                    
                    { (int)PatchChecker.UIStatus.UPDATE_CHECKERR, "检查资源更新失败，请确认网络状况后重试!"},
                    { (int)PatchChecker.UIStatus.UPDATE_FILE_ERR, "下载错误，请确认网络状况后重试!"},
                    { (int)PatchChecker.UIStatus.UPDATE_DEC_ERR, "解压资源错误!"},
                    { (int)PatchChecker.UIStatus.UPDATE_FAIL, "更新失败，请确认网络状况后重试!"},
                    { (int)PatchChecker.UIStatus.UPDATE_DEMAND, "不是最新版本，请更新!"},
                };
            }
            else
            {
                return new XMap<int, string> 
                {
                    { (int)PatchChecker.UIStatus.BEYOND_DATE, "This version is higher then the latest...Launching"},
                    { (int)PatchChecker.UIStatus.UP_TO_DATE, "客户端已经是最新版本，正在启动游戏"},
                    { (int)PatchChecker.UIStatus.VERIFYING, "正在检测资源包数据..."},
                    { (int)PatchChecker.UIStatus.VERIFY_FAIL, "检测资源失败!"},
                    { (int)PatchChecker.UIStatus.UPDATE_IDLE, "检测资源完成，空闲状态"},
                    { (int)PatchChecker.UIStatus.UPDATE_CONNECTING, "正在连接..."},
                    { (int)PatchChecker.UIStatus.UPDATE_CHECKING, "正在检查更新内容..."},
                    { (int)PatchChecker.UIStatus.UPDATE_INTRO, "正在检查更新内容..."},
                    { (int)PatchChecker.UIStatus.UPDATE_ASK_RES, "推荐使用WLAN下载，检测到您当前WLAN还未打开或连接，是否继续下载？"},
                    { (int)PatchChecker.UIStatus.UPDATE_RES, "正在下载最新资源..."},
                    { (int)PatchChecker.UIStatus.UPDATE_ASK_APP, "推荐使用WLAN下载，检测到您当前WLAN还未打开或连接，是否继续下载？"},
                    { (int)PatchChecker.UIStatus.UPDATE_APP, "正在下载安装包..."},
                    { (int)PatchChecker.UIStatus.UPDATE_ASK_STORAGE, "您的手机剩余储存空间不足，请清理出足够的内存空间后再安装！"},
                    { (int)PatchChecker.UIStatus.UPDATE_DECOMPRESS, "正在解压资源...\n（不产生任何流量！）"},
                    { (int)PatchChecker.UIStatus.UPDATE_APP_FINISH, "安装包下载完成！"},
                    { (int)PatchChecker.UIStatus.UPDATE_MD5, "正在检验补丁文件..."},                    
                    { (int)PatchChecker.UIStatus.UPDATE_CHECKERR, "检查更新失败，请确认网络状况后重试!"},
                    { (int)PatchChecker.UIStatus.UPDATE_FILE_ERR, "下载错误，请确认网络状况后重试!"},
                    { (int)PatchChecker.UIStatus.UPDATE_DEC_ERR, "解压资源错误!"},
                    { (int)PatchChecker.UIStatus.UPDATE_FAIL, "更新失败，请确认网络状况后重试!"},                    
                    { (int)PatchChecker.UIStatus.UPDATE_DEMAND, "不是最新版本，请更新!"},
                };
            }
        }
    }    


    public GameObject goBox;

    public UISprite spSplash;
    public UISprite spBack;

    public UISlider sliderUpdate;

    public UIImageButton btnLeft;
    public UIImageButton btnRight;
    public UIImageButton btnOK;

    public UILabel lbStatus;
    public UILabel lbProgress;
    public UILabel lbVersion;
    public UILabel lbDetail;

    public ERRNO errno;

    public bool wifiConfirm;

    GameObject eventReciever;

    /// <summary>
    /// A value of 0 means "nothing pending", so an exact 0 progress is never applied through this
    /// field.
    /// </summary>
    [HideInInspector]
    public float nextProgress;
    float sliderStep;

    [HideInInspector]
    public PatchChecker.UIStatus nextStatus = PatchChecker.UIStatus.NONE;
    [HideInInspector]
    public string nextStatusWord = string.Empty;
    [HideInInspector]
    public string nextDetail = string.Empty;
    /// <summary>
    /// Names a message to send to the GameLauncher object on the next Update. SetStatus uses it to
    /// confirm downloads on wifi.
    /// </summary>
    [HideInInspector]
    public string nextMethond = string.Empty;

    /// <summary>
    /// While below 1 the bar creeps by sliderStep each frame, capped at 0.99. SetStatus resets it
    /// to 1 to stop the creep.
    /// </summary>
    float sliderVal = 1f;

	void Start () 
    {
        // Expects a root object named GameLauncher that receives the three button messages.
        eventReciever = GameObject.Find("/GameLauncher");
        GlobalMethod.RegistObjectMessage(btnLeft.gameObject, eventReciever, "OnButtonConfirm", UIButtonMessage.Trigger.OnClick, true);
        GlobalMethod.RegistObjectMessage(btnRight.gameObject, eventReciever, "OnButtonCancel", UIButtonMessage.Trigger.OnClick, true);
        GlobalMethod.RegistObjectMessage(btnOK.gameObject, eventReciever, "OnButtonOK", UIButtonMessage.Trigger.OnClick, true);

        lbVersion.text = string.Empty;
        lbDetail.text = string.Empty;
        lbStatus.text = string.Empty;
        goBox.SetActive(false);
        SetProgress(0);
	}
	
	void Update () 
    {
        if (nextStatus != PatchChecker.UIStatus.NONE)
        {
            SetStatus(nextStatus, nextStatusWord);
            nextStatus = PatchChecker.UIStatus.NONE;
            nextStatusWord = string.Empty;
        }
        if (nextProgress != 0)
        {
            SetProgress(nextProgress);
            nextProgress = 0;
        }

        // null means nothing pending, while an empty string clears the label.
        if (nextDetail != null)
        {
            SetDetail(nextDetail);
            nextDetail = null;
        }

        if (!string.IsNullOrEmpty(nextMethond))
        {
            eventReciever.SendMessage(nextMethond);
            nextMethond = null;
        }

        // After UPDATE_CONNECTING the value starts at 0 and steps by 0.001, so it takes about 990
        // frames to reach 0.99. UPDATE_CHECKING restarts it at 0.25 with the same step.
        if (sliderVal < 1)
        {
            sliderVal += sliderStep;
            if (sliderVal > 0.99f) sliderVal = 0.99f;
            SetProgress(sliderVal);
        }
	}

    void HideProgress()
    {
        SetProgress(0);
        sliderUpdate.gameObject.SetActive(false);
    }

    /// <summary>
    /// Clamps only above 1 and always reshows the slider; 0.5 shows "50.00%".
    /// </summary>
    public void SetProgress(float f)
    {        
        if (f > 1.0) f = 1.0f;
        sliderUpdate.gameObject.SetActive(true);
        sliderUpdate.sliderValue = f;
        lbProgress.text = string.Format("{0:F2}%", f*100.0);
    }

    public void AddProgress(float f)
    {
        SetProgress(sliderUpdate.sliderValue + f);
    }

    public void FinishProgress()
    {
        SetProgress(1.0f);
    }

    public void SetDetail(string str)
    {
        lbDetail.text = str;
    }

    public void SetVersion(long iVersion)
    {
        // 65538 shows as "v1.002" because the minor number is padded to three digits.
        long v1 = iVersion >> 16;
        long v2 = iVersion & 0xFFFF;
        lbVersion.text = string.Format("v{0}.{1:000}", v1, v2);
    }

	public void SetStatus(PatchChecker.UIStatus status, string exWord = "")
    {
        string errMsg = string.Empty;
        sliderVal = 1f;
        // The box is shown for UPDATE_CHECKERR and every later value, and the cases below then
        // override this.
        goBox.SetActive((int)status >= (int)PatchChecker.UIStatus.UPDATE_CHECKERR);
        switch (status)
        {
            // Unlisted statuses return before the label is written, so the old text stays.
            default:
                return;
            case PatchChecker.UIStatus.UPDATE_RES:
            case PatchChecker.UIStatus.UPDATE_APP:
            case PatchChecker.UIStatus.UPDATE_DECOMPRESS:
                goBox.SetActive(false);
                break;
            case PatchChecker.UIStatus.UPDATE_MD5:
                goBox.SetActive(false);
                break;
            case PatchChecker.UIStatus.UPDATE_CONNECTING:
                goBox.SetActive(false);
                SetProgress(sliderVal = 0.0f);
                sliderStep = 0.001f;
                break;
            case PatchChecker.UIStatus.UPDATE_CHECKING:
                goBox.SetActive(false);
                SetProgress(sliderVal = 0.25f);
                break;
            case PatchChecker.UIStatus.UPDATE_INTRO:
                SetProgress(sliderVal = 1f);
                break;
			case PatchChecker.UIStatus.UPDATE_APP_FINISH:
				HideProgress();
				goBox.SetActive(true);
				btnOK.gameObject.SetActive(true);
				btnLeft.gameObject.SetActive(false);
				btnRight.gameObject.SetActive(false);
				break;
            case PatchChecker.UIStatus.UPDATE_ASK_RES:
            case PatchChecker.UIStatus.UPDATE_ASK_APP:
				HideProgress();
				// On wifi, or after one confirmation, OnButtonConfirm is queued for the next frame
				// instead of showing the dialog.
				if (GetPhoneInfo.IsWifiConnected() || wifiConfirm)
                {
                    nextMethond = "OnButtonConfirm";
                    return;
                }
				goBox.SetActive(true);
				btnOK.gameObject.SetActive(false);
				btnLeft.GetComponentInChildren<UILabel>().text = "继续";
                break;
            case PatchChecker.UIStatus.UPDATE_FAIL:
                // Adds the error number, for example "(4)", and then shares the retry dialog with
                // the other error states.
                errMsg = "(" + (int)errno + ")";
                goto case PatchChecker.UIStatus.UPDATE_CHECKERR;
            case PatchChecker.UIStatus.UPDATE_CHECKERR:
            case PatchChecker.UIStatus.UPDATE_FILE_ERR:
            case PatchChecker.UIStatus.UPDATE_DEC_ERR:
				HideProgress();
                goBox.SetActive(true);
                btnOK.gameObject.SetActive(false);
                btnLeft.GetComponentInChildren<UILabel>().text = "重试";                
                break;
			case PatchChecker.UIStatus.UPDATE_ASK_STORAGE:
				goBox.SetActive(true);
				btnOK.gameObject.SetActive(true);
				HideProgress();
				btnLeft.gameObject.SetActive(false);
				btnRight.gameObject.SetActive(false);
				btnOK.GetComponentInChildren<UILabel>().text = "退出";
				break;
			// The game is launched here, before the label text is set below.
			case PatchChecker.UIStatus.BEYOND_DATE:
			case PatchChecker.UIStatus.UP_TO_DATE:
				HideProgress ();

                Debug.Log("=============================================================================");
                eventReciever.GetComponent<GameLauncher>().Launch();
                break;
            case PatchChecker.UIStatus.UPDATE_DEMAND:
                goBox.SetActive(false);
                break;
		}

        // A non-empty exWord, such as an IOException message, replaces the table text.
        if (string.IsNullOrEmpty(exWord))
        {
            lbStatus.text = dictStatusString[(int)status] + errMsg;
        }
        else
        {
            lbStatus.text = exWord;
        }
	}

    public void SetError(string str)
    {

    }
}
