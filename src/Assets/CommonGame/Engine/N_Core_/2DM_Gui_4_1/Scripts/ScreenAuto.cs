/*
 * Lays out an NGUI screen from the UI camera and UIRoot. Awake reads the root's manualHeight and
 * derives a pixel-to-unit scale and a virtual width. Start centres the map panel and stretches the
 * top and bottom frame and its inner line to the view width. MapPosChange moves the map panel and
 * recomputes its clip rectangle so the map shows only in the area right of the info panel; Start
 * calls it for the first position. UICamera and root are static, so every instance shares what the
 * latest Awake found.
 */
using UnityEngine;

public class AutoValue
{
    /// <summary>
    /// ui对于手机高度的偏移量
    /// </summary>
    public const float heightOffset = 60f;
}

public class ScreenAuto : MonoBehaviour
{
    public static Camera UICamera;
    public static GameObject root;

    public GameObject  panelUIInfo;
    public UIPanel panelMap;

    public GameObject StarInfo;//3个星的位置
    /// <summary>
    /// 上下框
    /// </summary>
    public GameObject Frame;
    public GameObject FrameLine;

    float screenHeight;
    float screenWidth;
    public float screenScale;

    Bounds MapBounds;

    void Awake()
    {
        UICamera = GameObject.Find("CameraMainUI").GetComponent<Camera>();
        root = UICamera.transform.parent.gameObject;
        screenHeight = root.GetComponent<UIRoot>().manualHeight;
        // Converts real pixels to UIRoot units; for example, a manualHeight of 640 on a
        // 1280-pixel-high screen gives 0.5, so a 720-pixel-wide screen spans 360 units.
        screenScale = screenHeight / Screen.height;
        screenWidth = Screen.width * screenScale;
    }

    /// <summary>
    /// uiinfo的物体范围
    /// </summary>
    Bounds UIInfoBounds
    {
        get
        {
            return NGUIMath.CalculateRelativeWidgetBounds(panelUIInfo.transform.parent, panelUIInfo.transform);
        }
    }

    /// <summary>
    /// 整个的世界坐标尺寸
    /// </summary>
    public Vector3 worldSize
    {
        get
        {
            Vector3 vc = Vector3.zero;
            vc.x = UICamera.pixelRect.xMax - UICamera.pixelRect.xMin;
            vc.y = UICamera.pixelRect.yMax - UICamera.pixelRect.yMin;
            // The camera's pixel size is turned into a world point, then doubled and divided by
            // the root's scale to give the view's size in root-local units.
            vc = UICamera.ScreenToWorldPoint(vc);
            vc = new Vector3(2 * vc.x / root.transform.localScale.x, 2 * vc.y / root.transform.localScale.y, vc.z / root.transform.localScale.z);

            return vc;
        }
    }

    /// <summary>
    /// 右侧的黑色遮罩的可用宽度
    /// </summary>
    public float rightWidth
    {
        get
        {
            // The view width left after the info panel, with a 10-unit margin; MapPosChange clips
            // the map to at most this width.
            return worldSize.x - UIInfoBounds.size.x - 10;
        }
    }


    void Start()
    {
        MapBounds = NGUIMath.CalculateRelativeWidgetBounds(panelMap.transform);

        Vector4 clipRange = new Vector4(0, 0, 0, 0);
      
        //地图居中
        Vector3 pos = panelMap.transform.localPosition;
        // Shifts the map left by half its width; y becomes viewHeight/2 − mapHeight/2, for example
        // −80 for an 800-high map in a 640-high view.
        pos.x = -MapBounds.size.x / 2;
        pos.y = -(MapBounds.size.y / 2 - worldSize.y / 2);

        MapPosChange(pos);

        //星星位置
        pos = StarInfo.transform.localPosition;
        pos.x += clipRange.x;
        StarInfo.transform.localPosition = pos;

        //上下黑框长度
        Vector3 v = Frame.transform.localScale;
        v.x = worldSize.x + 10;
        v.y = screenHeight + 6;
        Frame.transform.localScale = v;

        //上下黑框里面的线
        v = FrameLine.transform.localScale;
        v.x = worldSize.x - 20;

        FrameLine.transform.localScale = v;
        pos = FrameLine.transform.localPosition;
        pos.y = screenHeight / 2 - FrameLine.transform.localScale.y;
        FrameLine.transform.localPosition = pos;
    }

    public float windowHeight
    {
        get
        {
            // The height is never taken below 480 before the offset is removed, so 640 gives 580
            // and 400 gives 420.
            return (screenHeight > 480 ? screenHeight : 480) - AutoValue.heightOffset;
        }
    }

    public void MapPosChange(Vector3 pos)
    {
        panelMap.transform.localPosition = pos;

        Vector4 clipRange = new Vector4(0, 0, 0, 0);
        Vector3 p = pos;

        // The clip width is the smaller of the free width and the map width, so a narrow map is
        // not padded.
        clipRange.z = rightWidth > MapBounds.size.x ? MapBounds.size.x : rightWidth;
        clipRange.w = windowHeight - 10;

        if (rightWidth < MapBounds.size.x)
        {
            // Subtracting pos.x keeps the clip window fixed on screen while the panel moves; for
            // example, rightWidth 600 and pos.x −400 give −300 − 5 + 400 = 95.
            clipRange.x = -(rightWidth) / 2 - 5 - pos.x;
        }
        else
        {
            clipRange.x = 0;
        }
        // The vertical clip centre follows the inverse of the panel's y, with a 30-unit shift.
        clipRange.y = -p.y - 30;

        //遮罩大小：
        if (panelMap != null)
        {
            //设置遮罩大小  
            panelMap.clipRange = clipRange;

        }
    }

    void Update()
    {
     
    }
}
