/*
 * Maps each key to a list of distinct values. Keys whose list becomes empty are dropped by the
 * Remove methods, but reading the indexer adds an empty list for an unknown key.
 */
using System;
using System.Collections.Generic;
using System.Collections;

/*
 * 多值Map对象；可以向量，List
 */
public class MultiMap<Key,Value> {

   	private Dictionary<Key,List<Value>> m_Dic=new Dictionary<Key,List<Value>>();

	public MultiMap()
	{
	}
	
	/// <summary>
	/// Counts keys, not values.
	/// </summary>
	public int Count
	{
		get {
			return m_Dic.Count;
		}
	}

	public void ClearAll()
	{
		foreach(KeyValuePair<Key,List<Value>> kCupple in m_Dic)
		{
			kCupple.Value.Clear();
		}
		m_Dic.Clear();
	}
	
	public void Add(Key k,Value v)
	{
		List<Value> m_List;
		if(m_Dic.TryGetValue(k, out m_List))
		{
			// A value already under this key is ignored, so each key's list has no duplicates.
			if(!m_List.Contains(v))
			{
				m_List.Add(v);
				m_Dic[k]=m_List;	
			}
		}
		else
		{
			m_List=new List<Value>();
			m_List.Add(v);
			m_Dic[k]=m_List;	
		}
	}
	
	public bool Remove(Key k,Value v)
	{
		List<Value> m_List;
		if(m_Dic.TryGetValue(k, out m_List))
		{
			m_List.Remove(v);
			if(m_List.Count==0)
			{
				m_Dic.Remove(k);
			}
			// Returns true whenever the key exists, even if v was not in its list.
			return true;
		}
		return false;
	}
	
	public bool RemoveAll(Key k)
	{
		List<Value> m_List;
		if(m_Dic.TryGetValue(k, out m_List))
		{
			m_List.Clear();
			m_Dic.Remove(k);
			return true;
		}
		return false;
	}
	
	public IEnumerable<Key> Keys
	{
        get { return m_Dic.Keys; }
    }
	
    /// <summary>
    /// The list is returned live, so edits change the map, and items added through it skip the
    /// duplicate check in Add.
    /// </summary>
    public  List<Value> this[Key k]
	{
		get
		{
			List<Value> m_List;
			if(!m_Dic.TryGetValue(k, out m_List))
			{
				m_List=new List<Value>();
				m_Dic[k]=m_List;
			}
			return m_List;
		}
	}
	
	/// <summary>
	/// Always returns true. Keys are gathered first and removed after the loop, because removing
	/// entries while enumerating would break the enumerator.
	/// </summary>
	public bool Remove(Value v)
	{
		List<Key> m_KeyList=new List<Key>();
		Dictionary<Key,List<Value>>.Enumerator kEnum=m_Dic.GetEnumerator();
		while(kEnum.MoveNext())
		{
			kEnum.Current.Value.Remove(v);
			if(kEnum.Current.Value.Count==0)
			{
				m_KeyList.Add(kEnum.Current.Key);
			}
		}
		foreach(Key k in m_KeyList)
		{
			m_Dic.Remove(k);
		}
		return true;
	}
}
