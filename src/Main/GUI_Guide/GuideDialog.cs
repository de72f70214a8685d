/*
 * Runs a story dialog popup that steps through a list of Dialog entries, showing a speaker
 * portrait, a name and text, then triggers a follow-up action when the window is destroyed. Show
 * creates the window through PopupWnd with a Param. Init stores that Param and destroys the window
 * at once if there are no entries or GlobalMethod.bStory is off; otherwise Start shows the first
 * entry. eStep drives the display: Fade reveals text in Update, Idle waits for OnClick to advance,
 * and the click after the last entry closes the window. OnDestroy then passes mParam to
 * OnFinishDialog, which places guide arrows, opens panels or loads a battle, and afterwards
 * unloads each entry's portrait bundle.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GuideDialog : PopupWnd {
	public UISprite Guider;
	public UISprite spRotate;
	public UISprite spFinger;
	public UILabel lbSpeaker;
	public UILabel Words;
	/// <summary>
	/// Selects what OnFinishDialog does after the window is destroyed. Each Guide* value runs the
	/// same branch as its Prompt* counterpart, but with a zero-duration, forced arrow.
	/// </summary>
	public enum AfterDlg {
		None,
		GuideTask,
		PromptTask,
		GuidePerformTask,
		PromptPerformTask,
		GuideFinishTask,
		PromptFinishTask,
		GuideTaskReward,
		PromptTaskReward,
		StartBattle,
		UnlockFunction,
		OpeningBattleAnimation,
		CreateRole,
		EnterDuplicate,
	}
	/// <summary>
	/// Window input: dlgList holds the lines in order, and after selects the follow-up action.
	/// param is cast to int for the task and unlock actions.
	/// </summary>
	public struct Param {
		public List<Dialog> dlgList;
		public AfterDlg after;
		public object param;

		public string content;
		public List<string> checkCond;

		public bool replaced;
		/// <summary>
		/// Runs Dialog.Replace on every entry, then sets replaced.
		/// </summary>
		public void Replace() {
			foreach (var dlg in dlgList) {
				dlg.Replace();
			}
			replaced = true;
		}
	}
	Param mParam;
	/// <summary>
	/// Index of the entry on screen; OnClick advances it and Update reads Content at this index.
	/// </summary>
	int mIndex;
	/// <summary>
	/// Seconds spent in Fade for the current entry; UpdateDisplay resets it.
	/// </summary>
	float lifeTime;
	enum EStep {
		None,
		Fade,
		Idle,
	}
	EStep mStep;
	/// <summary>
	/// Setting the step also swaps the indicators: the spinning sprite shows only while fading and
	/// the finger only while idle. State changes must go through this property rather than mStep.
	/// </summary>
	EStep eStep {
		get {
			return mStep;
		}
		set {
			mStep = value;
			spRotate.gameObject.SetActive(mStep == EStep.Fade);
			spFinger.gameObject.SetActive(mStep == EStep.Idle);
		}
	}
	void Start() {
		mIndex = 0;
		// Clearing the atlas gives UpdateDisplay an empty previous atlas name, so the first
		// portrait always fades in.
		Guider.atlas = null;
		// Shows the first entry only when one exists. For an empty list, Init has already
		// destroyed the window.
		if ((mParam.dlgList != null) && (mParam.dlgList.Count > 0)) {
			UpdateDisplay(mParam.dlgList[mIndex]);
		}
	}
	void Update() {
		// Typing step, at most one character per frame: the next character appears once lifeTime
		// exceeds 0.05 s for each character already shown. For example, with 4 characters shown,
		// the fifth appears after 0.2 s.
		if (eStep == EStep.Fade) {
			lifeTime += Time.deltaTime;
			int length = Words.text.Length;
			string str = mParam.dlgList[mIndex].Content;
			if (lifeTime > length * 0.05f) {
				// When the next character opens a markup tag, the cut jumps past its closing
				// bracket. This keeps NGUI tags such as the 3-character [-] or an 8-character
				// colour tag from showing half-written.
				if (str[length] == '[') {
					if (str[length + 2] == ']') length += 2;
					else if (str[length + 7] == ']') length += 7;
				}
				Words.text = str.Substring(0, ++length);
			}
			// Reaching the full Content length ends the typing and shows the finger.
			if (length == str.Length) {
				eStep = EStep.Idle;
			}
		}

		// Spins the indicator every frame in every step; the eStep setter keeps it visible only
		// while fading.
		spRotate.cachedTransform.Rotate(0f, 0f, 20f);
	}
	protected override void OnDestroy() {
		// The base teardown runs only when OnFinishDialog returns true. It returns false for
		// UnlockFunction and for any Guide action that leaves guideDura at 0, except a finished
		// sub-task in the perform branch.
		if (OnFinishDialog(mParam)) {
			base.OnDestroy();
		}

		// Portrait bundles are released per entry, after the follow-up has run.
		if (mParam.dlgList != null) {
			foreach (var dlg in mParam.dlgList) {
				AssetBundleLoader.UnloadAssetBundle(dlg.Role);
			}
		}
	}
	protected override void Init(object param) {
		// Attaches the anchor to the parent panel and centres the window before PopupWnd's own
		// Init runs.
		var anchor = GetComponent<UIAnchor>();
		if (anchor) {
			anchor.panelContainer = transform.parent.GetComponent<UIPanel>();
		}
		transform.localPosition = new Vector3(0f, 0f, 0f);

		mParam = (Param)param;
		base.Init(param);

		// An empty list, or story mode being off, closes the window without showing anything.
		// OnFinishDialog still runs from OnDestroy.
		if ((mParam.dlgList.Count <= 0) || !GlobalMethod.bStory) {
			Destroy(gameObject);
		}
	}
	void OnClick() {
		// While idle, a click moves to the next entry, or closes the window after the last one.
		// While fading, a click skips the typing and shows the whole line.
		if (eStep == EStep.Idle) {
			if (++mIndex < mParam.dlgList.Count) {
				UpdateDisplay(mParam.dlgList[mIndex]);
			}
			else {
				OnClose();
			}
		}
		else {
			eStep = EStep.Idle;
			Words.text = mParam.dlgList[mIndex].Content;
		}
	}
	/// <summary>
	/// One missing requirement listed under a line: a GuideLack type, an id and the amount needed.
	/// </summary>
	public class CLackObj {
		public GuideLack.ELackType type;
		public int id, count;
		public CLackObj(GuideLack.ELackType type,int id,int cnt){
			this.type = type;
			this.id = id;
			this.count = cnt;
		}
	};
	public class Dialog {
		public string Name;
		public string Role;
		public string Content;
		public List<CLackObj> ResList;

		/// <summary>
		/// A speaker named 主角 takes the player's name and a bust path ending in their occupation;
		/// for example, occupation 2 gives DynamicPrefabs/Bust/bsx_2. The creation panel's values
		/// are used while PlayerData.MyData is null, and the town values afterwards. Every %player
		/// in Content is replaced the same way.
		/// </summary>
		public void Replace() {
			if (Name == "主角") {
				Name = (PlayerData.MyData == null) ? CreateLordsPanel.RoleName : TownMain.MasterName;
				Role = "DynamicPrefabs/Bust/bsx_" + ((PlayerData.MyData == null) 
					? CreateLordsPanel.RoleOccupation 
					: TownMain.MasterInfo.iOccupation);
			}
			Content = Content.Replace("%player", (PlayerData.MyData == null) ? CreateLordsPanel.RoleName : TownMain.MasterName);
		}
	};
	/// <summary>
	/// Loads one GuideLack tile and lays the tiles out in two columns below the Words label. For
	/// example, n=3 lands in column 1, row 1, at x = -80 + Width and y = fY - Height. The position
	/// is set in the load callback because the tile's size is known only after Init.
	/// </summary>
	private void AddResource(CLackObj res,int n){
		AssetBundleLoader.AddChild(gameObject,"DynamicPrefabs/UIUnit/GuideLack",null,(GameObject go)=>{
			GuideLack lack = go.GetComponent<GuideLack>();
			LackRes lr;
			lr = new LackRes();
			lr.iType = (int)res.type;
			lr.iID = res.id;
			lr.iCount = res.count;
			lack.Init(lr);
			float fY = (Words.transform.localPosition.y - Words.transform.localScale.y*Words.relativeSize.y-lack.Height/2);
			go.transform.localPosition = new Vector3(-80+(n%2)*lack.Width,fY-(n/2)*lack.Height,-1);
		});
	}
	private void UpdateDisplay(Dialog dlg) {
		// A portrait is shown only for a named speaker other than 旁白 who has a Role path. It fades
		// in over 0.25 s only when the loaded atlas differs from the previous one, so consecutive
		// lines by the same speaker do not flicker.
		if (!string.IsNullOrEmpty(dlg.Name) && (dlg.Name != "旁白") && !string.IsNullOrEmpty(dlg.Role)) {
			Guider.gameObject.SetActive(true);
			string preAtlas = Guider.atlas ? Guider.atlas.name : string.Empty;
			AssetBundleLoader.LoadAtlas(dlg.Role, Guider, (atlas, sp) => {
				sp.MakePixelPerfect();
				if (preAtlas != sp.atlas.name) {
					sp.alpha = 0f;
					TweenAlpha.Begin(sp.gameObject, 0.25f, 1.0f);
				}
			});
		}
		else {
			Guider.atlas = null;
			Guider.gameObject.SetActive(false);
		}
		
		lbSpeaker.text = dlg.Name;
		Words.text = dlg.Content;
		// Adds resource tiles for the entry being shown; n is the index within this entry's list.
		if (dlg.ResList != null) {
			for (int i = 0; i < dlg.ResList.Count; i++) {
				AddResource(dlg.ResList[i],i);
			}
		}
		// Entering Fade restarts the typing timer for the new entry.
		eStep = EStep.Fade;
		lifeTime = 0f;
	}
	protected override void OnOpen() {
	}
	protected override void OnClose() {
		Destroy(gameObject);
	}

	/// <summary>
	/// Keeps only resources with a positive id and count. ResList stays null when Reses is null,
	/// and ends up empty if every resource is filtered out.
	/// </summary>
	public static Dialog CreateDialog(string name, string role, string content,CLackObj[] Reses = null) {
		Dialog dlg = new Dialog();
		dlg.Name = name;
		dlg.Role = role;
		dlg.Content = content;
		if (Reses != null) {
			dlg.ResList = new List<CLackObj>();
			for (int i = 0; i < Reses.Length; i++) {
				if (Reses[i].id > 0 && Reses[i].count > 0) {
					dlg.ResList.Add(Reses[i]);
				}
			}
		}
		return dlg;
	}
	public static void Show(Param pm, bool bImmediately = false) {
		PopupWnd.Create("DynamicPrefabs/WindowPrefab/GuideDialog", pm, bImmediately);
	}
	/// <summary>
	/// Runs the follow-up chosen by pm.after. guideDura starts at 6 s for Prompt actions; Guide
	/// actions set it to 0 and jump to the Prompt branch, and a duration of 0 makes the arrows
	/// forced. The result tells OnDestroy whether to call the base teardown.
	/// </summary>
	static bool OnFinishDialog(Param pm) {
		float guideDura = 6f;
		bool bTaskReward = false;
		switch (pm.after) {
            case AfterDlg.UnlockFunction:
            {

                int id = (int)pm.param;
                MainUI.UnlockFunc((MainUI.FUNC)id);
                return false;
            }
            case AfterDlg.OpeningBattleAnimation:
            {
                   Debug.LogError("OpeningBattleAnimation");
                    BattleProgressStageStart.m_bOpeningStoryFirstEnd=true;
                    break;
            }

            case AfterDlg.CreateRole:
			{
                    Debug.LogError("创角色==========");
                    CreateLordsPanel.Create();
                    break;
            }

            case AfterDlg.EnterDuplicate:
            {
                Debug.LogError("进入副本++++++");
                if (EnterGame.Connected)
                {
                    DuplicateScenario.Create();
                }
                else
                {
                    EnterGame.Create();
                }
                break;
            }
            case AfterDlg.GuideTask:
            {
                guideDura = 0f;
                goto case AfterDlg.PromptTask;
            }
            // Points an arrow at the main task's list item, then at the Find button of the row i
            // whose sub-task matches. Nothing happens if the main task is not in the list.
            case AfterDlg.PromptTask: {
                int subID = (int)pm.param;
                int mainID = TaskData.GetMainIDBySubID(subID);
                object task = null;
                if (TaskListPanel.m_taskList.TryGetValue(mainID, out task))
                {
                    TaskItem taskItem = (TaskItem)task;

                    GuideArrow.Clear();
                    GuideArrow.Insert(GuideStatus.Success, NGUITools.GetHierarchy(taskItem.gameObject),
                        "OnClick", fLastTime: guideDura,
                        layout: GuideMark.ArrowLayout.Hori);
					
                    for (int i = 0; i < taskItem.taskInfo.iSubTaskCount; i++) {
                        if (taskItem.taskInfo.subTaskList[i].iSubID == subID) {
                            GuideArrow.Insert(GuideStatus.Success, "TaskPanel/Destination/SubTaskItem" + i + "/btFind",
                                 "OnClick", fLastTime: guideDura,
                                layout: GuideMark.ArrowLayout.Hori);
                            break;
                        }
                    }
                    GuideArrow.Launch();

                    GuideArrow.bForce = (guideDura == 0f);
                }
                break;
            }
            case AfterDlg.GuidePerformTask: {
                guideDura = 0f;
                goto case AfterDlg.PromptPerformTask;
            }
            // Forced mode is set before progress is checked. A sub-task already at iDoneTime ==
            // iTotalTime returns true at once, which skips navigation even for the Guide variant.
            case AfterDlg.PromptPerformTask: {
                GuideArrow.bForce = (guideDura == 0f);
				int iSubTaskID=(int)pm.param;
				G_TaskSubTask subTaskInfo=new G_TaskSubTask();
				if(ScriptInfo.GetSubTaskInfo(iSubTaskID, ref subTaskInfo)!=0)
				{
                    object obj = null;
					if(TASKS.m_taskData.TryGetValue(subTaskInfo.iTaskID, out obj))
					{
						TaskData task=(TaskData)obj;
						foreach(SubTaskInfo subTask in task.subTaskList)
						{
							if(subTask.iSubID==iSubTaskID
								&&subTask.iDoneTime==subTask.iTotalTime)
							{
								Debug.LogWarning("Sub Task "+iSubTaskID+" is Done!");
								return true;
							}
						}
					}
				}
                SubTaskItem.FindDestination(iSubTaskID);
                break;
            }
            case AfterDlg.GuideTaskReward:
            {
                guideDura = 0f;
                goto case AfterDlg.PromptTaskReward;
            }
            // The reward path works like the finish path, but the arrow is placed inside a newly
            // created TaskPanel.
            case AfterDlg.PromptTaskReward:
            {
                bTaskReward = true;
                goto case AfterDlg.PromptFinishTask;   
            }
            case AfterDlg.GuideFinishTask:
            {
                guideDura = 0f;
                goto case AfterDlg.PromptFinishTask;
            }
            // For a finished task, the arrow ends on TaskPanel/ButtonGet. With bTaskReward, the
            // panel is created and cb runs when it loads. Otherwise an arrow is first placed on
            // the task list entry and cb is called directly.
            case AfterDlg.PromptFinishTask: {
                int taskID = (int)pm.param;

                TaskData task = null;
                object obj = null;
                if (TASKS.m_taskData.TryGetValue(taskID, out obj))
                {
                    task = (TaskData)obj;
                    if (task.bIsDone)
                    {
                        GuideArrow.Clear();
						AssetBundleLoader.DelegateAdded cb = (GameObject go) => {
                            GuideArrow.Insert(GuideStatus.Success, "TaskPanel/ButtonGet",
                            "OnClick", fLastTime: guideDura,
                            layout: GuideMark.ArrowLayout.Hori);
                            GuideArrow.Launch();

                            GuideArrow.bForce = (guideDura == 0f);
						};
                        if (bTaskReward) {
                            TaskPanel.Create(task, cb);
                        }
                        else {
							// Builds the list entry name: task 12 gives 012, or 0X12 when
							// bCanFastDone is set.
							string name = "0" + (task.bCanFastDone ? ("X" + task.iMainTaskID) : task.iMainTaskID.ToString());
                            GuideArrow.Insert(GuideStatus.Success, "TASKS/TasksList/" + name,
                                   "OnClick", fLastTime: guideDura,
                                   layout: GuideMark.ArrowLayout.Hori);
                            cb(null);
                        }
                    }
                    else {
                        Debug.LogWarning(string.Format("Fail to {0} id={1} NOT Finish", pm.after, taskID));
                    }
                }
                else {
                    Debug.LogError(string.Format("Fail to {0} id={1} NOT Found", pm.after, taskID));
                }
                break;
            }
            case AfterDlg.StartBattle:
            {
                DuplicateMessage.LoadBattle();
                break;
            }
		}
		// Guide actions return false here, so OnDestroy skips the base teardown.
		if (guideDura == 0f) return false;
		return true;
	}
}
