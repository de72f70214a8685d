// 列表条目 (战队、成员、邀请…) 的基类: 记住所示数据在 ClientData 中的位置 (数据类型, 键), getData() 每次从那里取最新的一条
public class ClientEntry<T> : Unit where T : struct
{
    private ClientData m_client;
    private int m_type;
    private long m_key;

    // client 中 type 类数据里键为 key 的一条即本条目所示
    public void Init(ClientData client, int type, long key)
    {
        m_client = client;
        m_type = type;
        m_key = key;
    }

    public T getData()
    {
        return m_client.GetData<T>(m_type, m_key);
    }
}
