/// <summary>
/// Declares an empty ResourceApply class and a generic ResourceData that holds a scene ID, a spot
/// ID and a struct payload, set through a private constructor and exposed read-only.
/// </summary>
public class ResourceApply
{
}

public class ResourceData<T> where T : struct
{
    private ResourceData(int scene, int spot, T Data)
    {
        m_SceneID = scene;
        m_SpotID = spot;
        m_Data = Data;
    }

    private int m_SceneID;
    public int SceneID
    {
        get { return m_SceneID; }
    }

    private int m_SpotID;
    public int SpotID
    {
        get { return m_SpotID; }
    }

    private T m_Data;
    public T Data
    {
        get { return m_Data; }
    }
}
