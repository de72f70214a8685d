// AssetsTransfer: 安装包资源包转存到 bundleRootPath 的进度 (转存由 AssetBundleLoader.TransferAll 进行); 转存没完时启动器不解补丁, 只显示转存进度
public class AssetsTransfer
{
    private static bool m_bLock = false;
    private static int m_iCount = 0;
    private static int m_iTotal = 0;

    // 一轮转存从开始 (读清单) 到结束, bundleRootPath 都被占用
    public static bool IsLock
    {
        get { return m_bLock; }
    }

    // 还有文件没转存完
    public static bool IsTransfering
    {
        get { return m_iCount < m_iTotal; }
    }

    // 这一轮已转存的文件数
    public static int Count
    {
        get { return m_iCount; }
    }

    // 这一轮要转存的文件数
    public static int Total
    {
        get { return m_iTotal; }
    }

    // 开始一轮转存
    public static void Lock()
    {
        m_bLock = true;
        m_iCount = 0;
        m_iTotal = 0;
    }

    // 清单读完: 要转存 total 个文件
    public static void Begin(int total)
    {
        m_iTotal = total;
    }

    // 一个文件转存完 (失败也算过了)
    public static void Step()
    {
        m_iCount++;
    }

    // 这一轮结束
    public static void Unlock()
    {
        m_bLock = false;
    }
}
