/*
 * Drives one task entry in a list: it fills in icon, tip sprite and object name from a TaskData,
 * and plays a short wobble on the "new" sprite while the task is unseen. When the task is done it
 * swaps that sprite for a finish animation and asks the parent NBGride to re-sort once the
 * animation ends. Clicking opens the task panel, marks the task as checked and stops the wobble. A
 * state field advanced each frame in Update sequences the wobble.
 */
using UnityEngine;

public class TaskItem : MonoBehaviour {
    public const string PATH = "DynamicPrefabs/Task/TaskItem";

    /// <summary>
    /// Wobble phases: Start hands over to Up, then Up, Down and Back swing the sprite; NoInit and
    /// Stop leave it still.
    /// </summary>
    enum State {
        NoInit,
        Start,
        Up,
        Down,
        Stop,
        Back
    };

    /// <summary>
    /// Compared against the z component of the sprite's rotation quaternion, not an angle in
    /// degrees.
    /// </summary>
    const float MAX_CIRCUR = 0.25f;

    public UISprite m_spTip;
    public UISprite m_spIcon;
    public UISprite m_spNew;
    private State m_state = State.NoInit;
    /// <summary>
    /// Rotation speed in degrees per second, scaled by Time.deltaTime each frame.
    /// </summary>
    public float m_fSpped = 360f;
    private TaskData m_taskInfo;
    private AnimationStep m_animationStep;

    public TaskData taskInfo {
        get {
            return m_taskInfo;
        }
    }

    void Awake() {
    }

    void Start() {
    }

    NBGride m_gride;
    /// <summary>
    /// Cached on first use; assumes the item's parent carries the NBGride.
    /// </summary>
    private NBGride gride {
        get {
            if(m_gride == null) {
                m_gride = transform.parent.GetComponent<NBGride>();
            }
            return m_gride;
        }
    }

    void Update() {
        switch(m_state) {
            case State.Stop:
                break;

            case State.Start:
                m_state = State.Up;
                break;

            // Rotates clockwise until quaternion z passes -0.25, then swings the other way until
            // it passes +0.25, then returns until z drops below 0 and snaps to identity.
            case State.Up:
                if(m_spNew.transform.rotation.z < -MAX_CIRCUR) {
                    m_state = State.Down;
                }
                else {
                    m_spNew.transform.Rotate(Vector3.forward * Time.deltaTime * -m_fSpped);
                }
                break;

            case State.Down:
                if(m_spNew.transform.rotation.z > MAX_CIRCUR) {
                    m_state = State.Back;
                }
                else {
                    m_spNew.transform.Rotate(Vector3.forward * Time.deltaTime * m_fSpped);
                }
                break;

            case State.Back:
                if(m_spNew.transform.rotation.z < 0) {
                    m_spNew.transform.rotation = Quaternion.identity;
                    m_state = State.Stop;
                }
                else {
                    m_spNew.transform.Rotate(Vector3.forward * Time.deltaTime * -m_fSpped);
                }
                break;
        }
    }

    /// <summary>
    /// Stopping here also ends any wobble still running, so a checked item never keeps swinging.
    /// </summary>
    void OnClick() {
        TaskPanel.Create(m_taskInfo, null);
        
        m_taskInfo.isBeCheck = true;

        if(!m_taskInfo.bIsDone) {
            m_spNew.enabled = false;
            SetTip(true);
        }

        m_state = State.Stop;
    }

    /// <summary>
    /// The object name encodes the state: main id 12 gives "X12" when fast completion is possible,
    /// "12" otherwise, and MarkFinish later renames it "012".
    /// </summary>
    void Ready(object param) {
        TaskData study = (TaskData)param;
        string str = string.Empty;

        if(study.bCanFastDone) {
            str = "X" + study.iMainTaskID;
        }
        else {
            str = study.iMainTaskID + "";
        }

        name = str;
        SetItemInfo(study);
    }

    public static void Create(TaskData taskDate, GameObject parent, AssetBundleLoader.DelegateAdded onFinish) {
        AssetBundleLoader.AddChild(parent, PATH, taskDate, onFinish);
    }

    private void SetItemInfo(TaskData taskData) {
        m_taskInfo = taskData;
        // The icon name is applied in the callback once the TaskIcon atlas is loaded.
        AssetBundleLoader.LoadAtlas("DynamicPrefabs/Icon/TaskIcon", m_spIcon, (UIAtlas atals, UISprite sp) => {
            sp.spriteName = m_taskInfo.strMainTaskIcon;
            sp.MakePixelPerfect();
        });

        // Only a new task not yet checked gets the wobble with its tip hidden; otherwise the new
        // sprite is hidden and the tip shown.
        if(m_taskInfo.isNew && !m_taskInfo.isBeCheck) {
            m_state = State.Start;
            SetTip(false);
        }
        else {
            m_spNew.enabled = false;
            m_state = State.Stop;
            SetTip(true);
        }

        if(m_taskInfo.bIsDone) {
            MarkFinish();
        }
    }

    /// <summary>
    /// Tip sprite "uitxt_5" marks a fast-completable task, "uitxt_4" any other.
    /// </summary>
    void SetTip(bool bActive) {
        if(bActive) {
            m_spTip.gameObject.SetActive(true);
            if(m_taskInfo.bCanFastDone) {
                m_spTip.spriteName = "uitxt_5";
            }
            else {
                m_spTip.spriteName = "uitxt_4";
            }
        }
        else {
            m_spTip.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Refreshes an existing item after its TaskData changed; an id mismatch is logged and ignored.
    /// </summary>
    public void UpdataInfo(int iMainID) {
        if(iMainID != m_taskInfo.iMainTaskID) {
            Debug.LogError("serious err !");
            return;
        }

        if(m_taskInfo.isNew && !m_taskInfo.isBeCheck) {

        }
        else {
            m_spNew.enabled = false;
        }

        if(m_taskInfo.bIsDone) {
            MarkFinish();

            // Shows the finish toast here but not in SetItemInfo, so an item created already done
            // gets no toast.
            Toast.TaskFinish(m_taskInfo.strMainTaskName);
        }
    }

    public void DoneAllSubTask() {
        m_taskInfo.DoneAllSubTask();
    }

    public void Delete() {
        Object.Destroy(gameObject);
    }

    /// <summary>
    /// Reuses the new sprite as the finish marker, moved forward to z -2, and adds the
    /// AnimationStep component only once.
    /// </summary>
    void MarkFinish() {
        name = "0" + m_taskInfo.iMainTaskID;

        m_spNew.enabled = true;
        m_spNew.transform.localPosition = new Vector3(0, 0, -2);
        m_spNew.spriteName = "4010_1";
        m_spNew.MakePixelPerfect();

        if(m_animationStep == null) {
            m_animationStep = m_spNew.gameObject.AddComponent<AnimationStep>();
        }

        m_animationStep.InitAnimation("4010", 3, AnimationEnd);
    }

    /// <summary>
    /// Re-sorting after the animation lets the renamed "0" item settle into its place in the grid.
    /// </summary>
    void AnimationEnd() {
        if(m_animationStep != null) {
            m_animationStep.StopAnimation();
        }

        if(gride != null) {
            gride.ReSort();
        }
    }

    void OnGuide(object param) {
        if(gride) {
            gride.MoveToItem(gameObject);
        }
    }

}
