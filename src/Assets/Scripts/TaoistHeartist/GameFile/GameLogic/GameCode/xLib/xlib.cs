/*
 * Wraps List and Dictionary storage that keeps entries as object and casts them back to the
 * generic type on each read: XList indexes a list, XMap keys by boxed value types, and StrMap keys
 * by string. Each constructor creates the inner store, so the null checks matter only if it is
 * never set; then reads give defaults or zero and indexer writes throw. XMap and StrMap add
 * Travalsal, a callback walk that stops when the callback returns false.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


public class XList<T>
{
	List<System.Object> list;
	public XList()
	{
		list = new List<System.Object>();
	}
    public T this[int i]
    {
        get
        {
            // An index outside 0 to Count-1 throws ArgumentOutOfRangeException from the inner
            // List; the cast unboxes value types.
            return ((null == list) ? (default(T)) : ((T)list[i]));
        }
        set
        {
            if (null == list)
            {
                throw new NullReferenceException("XList is not yet constructed!");
            }
            else
            {
                list[i] = value;
            }
        }
    } 

	public int Count
	{
		get {
			return null == list ? 0 : list.Count;
		}
	}
    public bool Constains(T t)
    {
        return list.Contains(t);
    }

	public void Clear()
	{
		if(null != list)
		{
			list.Clear();
		}
	}
}

/// <summary>
/// The struct constraint lets keys be stored as System.ValueType; boxed keys hash and compare by
/// value, so separate boxes of an equal key find one entry.
/// </summary>
public class XMap<TKey, TValue> : IEnumerable<KeyValuePair<TKey, TValue>> where TKey : struct
{
    public delegate bool DelegateTravelsal(TKey key, TValue val);

    Dictionary<System.ValueType, System.Object> dict;
    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
    /// <summary>
    /// Adding or removing entries during this enumeration throws InvalidOperationException from the
    /// Dictionary.
    /// </summary>
    public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
    {
        foreach (System.Collections.Generic.KeyValuePair<System.ValueType, object> child in dict)
        {
            System.Collections.Generic.KeyValuePair<TKey, TValue> pair = new System.Collections.Generic.KeyValuePair<TKey, TValue>((TKey)child.Key, (TValue)child.Value);
            yield return pair;
        }
    }

	public XMap()
	{
		dict = new Dictionary<System.ValueType, System.Object>();
	}


    /// <summary>
    /// Copies entries one by one; reference-type values end up shared between the two maps.
    /// </summary>
    public XMap(XMap<TKey, TValue> d)
    {
        dict = new Dictionary<System.ValueType, System.Object>();
        foreach (KeyValuePair<TKey, TValue> kv in d)
        {
            dict.Add(kv.Key, kv.Value);
        }
    }

    public TValue this[TKey key]
    {
        get
        {
            // Any lookup failure, normally a missing key, is rethrown as NullReferenceException
            // naming the key: a missing 7 gives "the key = 7  is not found".
            try
            {
                return ((null == dict) ? (default(TValue)) : ((TValue)dict[key]));
            }
            catch
            {
                throw new NullReferenceException("the key = " + key + "  is not found");
            }
        }
        set
        {
            if (null == dict)
            {
                throw new NullReferenceException("XMap is not yet constructed!");
            }

            // Overwrites an existing key, whereas Add throws ArgumentException on a duplicate.
            dict[key] = value;
        }
    }

    

	public void Add(TKey key, TValue val)
	{
        if (null != dict)
        {
            dict.Add(key, val);
        }
	}

    public int Count
    {
        get
        {
            return null == dict ? 0 : dict.Count;
        }
    }

    /// <summary>
    /// Live view of the inner keys typed as ValueType, so callers cast each back to TKey.
    /// </summary>
    public Dictionary<System.ValueType, System.Object>.KeyCollection Keys
    {
        get
        {
            return null == dict ? null : dict.Keys;
        }
    }
    public Dictionary<System.ValueType, System.Object>.ValueCollection Values
    {
        get
        {
            return null == dict ? null : dict.Values;
        }
    }

	public bool ContainsKey(TKey key)
	{
		return null != dict && dict.ContainsKey(key);
	}
	/// <summary>
	/// A miss returns false with default(TValue) instead of the exception the indexer throws.
	/// </summary>
	public bool TryGetValue(TKey key, out TValue Val)
	{
		System.Object obj = null;
        if (null != dict && dict.TryGetValue(key, out obj))
		{
			Val = (TValue)obj;
			return true;
		}
		Val = default(TValue);
		return false;
	}
	public bool ContainsValue(TKey key)
	{
		System.Object obj = null;
        if (null != dict && dict.TryGetValue(key, out obj))
		{
			return true;
		}
		return false;
	}

    /// <summary>
    /// Walks in Dictionary order; a null callback or store does nothing, and the callback must not
    /// add or remove entries mid-walk.
    /// </summary>
    public void Travalsal(DelegateTravelsal onTravelsal)
    {
        if (null != onTravelsal && null != dict)
        {
            foreach (KeyValuePair<System.ValueType, System.Object> kv in dict)
            {
                if (!onTravelsal((TKey)kv.Key, (TValue)kv.Value))
                {
                    break;
                }
            }
        }
    }

    public void Remove(TKey key)
    {
        if (null != dict)
        {
            dict.Remove(key);
        }
    }


	public void Clear()
	{
        if (null != dict)
        {
		    dict.Clear();
        }
	}
}

public class StrMap<TValue>
{
    public delegate bool DelegateTravelsal(string key, TValue val);

    Dictionary<string, System.Object> dict;
    public StrMap()
    {
        dict = new Dictionary<string, System.Object>();
    }

    /// <summary>
    /// Unlike XMap, a missing key throws KeyNotFoundException directly, and a null key
    /// ArgumentNullException.
    /// </summary>
    public TValue this[string key]
    {
        get
        {
            return ((null == dict) ? (default(TValue)) : ((TValue)dict[key]));
        }
        set
        {
            if (null == dict)
            {
                throw new NullReferenceException("XMap is not yet constructed!");
            }

            dict[key] = value;
        }
    }



    /// <summary>
    /// Takes any object, so the TValue cast happens only on read; a value of another type makes the
    /// indexer, TryGetValue or Travalsal throw InvalidCastException.
    /// </summary>
    public void Add(string key, System.Object val)
    {
        if (null != dict)
        {
            dict.Add(key, val);
        }
    }

    public int Count
    {
        get
        {
            return null == dict ? 0 : dict.Count;
        }
    }

    public Dictionary<string, System.Object>.KeyCollection Keys
    {
        get
        {
            return null == dict ? null : dict.Keys;
        }
    }
    public Dictionary<string, System.Object>.ValueCollection Values
    {
        get
        {
            return null == dict ? null : dict.Values;
        }
    }

    public bool ContainsKey(string key)
    {
        return null != dict && dict.ContainsKey(key);
    }
    public bool TryGetValue(string key, out TValue Val)
    {
        System.Object obj = null;
        if (null != dict && dict.TryGetValue(key, out obj))
        {
            Val = (TValue)obj;
            return true;
        }
        Val = default(TValue);
        return false;
    }


    public void Travalsal(DelegateTravelsal onTravelsal)
    {
        if (null != onTravelsal && null != dict)
        {
            foreach (KeyValuePair<string, System.Object> kv in dict)
            {
                if (!onTravelsal(kv.Key, (TValue)kv.Value))
                {
                    break;
                }
            }
        }
    }

    public void Remove(string key)
    {
        if (null != dict)
        {
            dict.Remove(key);
        }
    }


    public void Clear()
    {
        if (null != dict)
        {
            dict.Clear();
        }
    }

    /// <summary>
    /// StrMap does not implement IEnumerable, but foreach uses this method by pattern; each item is
    /// a KeyValuePair&lt;string, object&gt; typed as object and needs a cast.
    /// </summary>
    public System.Collections.IEnumerator GetEnumerator()
    {
        if (null != dict)
        {
            foreach (System.Collections.Generic.KeyValuePair<string, object> kv in dict)
            {
                yield return kv;
            }
        }
    }
}
