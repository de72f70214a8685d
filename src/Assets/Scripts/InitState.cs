/*
 * Tracks loading progress per BattleInitState. Each named task has a total and a finished count;
 * AddInit adds to the total and SetFinishNum advances the count. The IsInitFinish overloads report
 * whether a task, a state or every state is done, and unknown states and names count as finished.
 */
using UnityEngine;
using System.Collections.Generic;

public class InitState
{
	/// <summary>
	/// Inner values are boxed InitData structs, so each update casts, changes the copy and writes
	/// it back.
	/// </summary>
	public XMap<int, Dictionary<object, object>> m_InitStateMap = new XMap<int, Dictionary<object, object>>();
	
	public struct InitData
	{
		public string name;
		public int totalNum;
		public int curNum;
		
		public InitData(string initName, int num)
		{
			name = initName;
			totalNum = num;
			curNum = 0;
		}
	}

	public InitState() {}

	public void AddInit(BattleInitState state, string initName = null, int num = 1)
	{
		if(!m_InitStateMap.ContainsKey((int)state))
		{
			m_InitStateMap.Add((int)state, new Dictionary<object, object>());
		}
		
		// The state is registered even with no name or a zero count, so it exists but holds
		// nothing to wait for.
		if(initName == null || num == 0)
			return;

        if (!m_InitStateMap[(int)state].ContainsKey(initName))
		{
            var initData = new InitData(initName, num);
            m_InitStateMap[(int)state].Add(initName, initData);
		}
		else
		{
			// Repeat names add to the total: 2 then 3 gives 5.
			InitData data = (InitData)m_InitStateMap[(int)state][initName];
			data.totalNum += num;
            m_InitStateMap[(int)state][initName] = data;
		}
	}
	
	public void SetFinishNum(BattleInitState state, string initName, int finishNum = 1)
	{
		if(m_InitStateMap.ContainsKey((int)state))
		{
            if (m_InitStateMap[(int)state].ContainsKey(initName))
			{
				InitData data = (InitData)m_InitStateMap[(int)state][initName];
				data.curNum += finishNum;
                m_InitStateMap[(int)state][initName] = data;
				
				// Overshoot is only logged, and the count keeps the extra.
				if(data.curNum > data.totalNum)
				{
					Debug.LogError("init error?? state=" + state + ", initName =" + initName + ", curnum=" + data.curNum + ",maxnum=" + data.totalNum);
				}
			}
			else
			{
				Debug.LogError("not find: " + state + ", name" + initName);
			}
		}
		else
		{
			Debug.LogError("not find: " + state + ", name" + initName);
		}
	}
	
	public void Remove(BattleInitState state)
	{
		if(m_InitStateMap.ContainsKey((int)state))
		{
			m_InitStateMap.Remove((int)state);
		}
	}
	
	public void Clear()
	{
		if(m_InitStateMap != null)
		{
			m_InitStateMap.Clear();
		}
	}
	
	/// <summary>
	/// A task is done once curNum reaches totalNum, and overshoot still counts as done here.
	/// </summary>
	public bool IsInitFinish(BattleInitState state, string name)
	{	
		if(!m_InitStateMap.ContainsKey((int)state))
		{
			return true;
		}

        if (!m_InitStateMap[(int)state].ContainsKey(name))
		{
			return true;
		}

        if(((InitData)m_InitStateMap[(int)state][name]).curNum < ((InitData)m_InitStateMap[(int)state][name]).totalNum)
		{
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Unlike the named overload this needs exact equality, so a task with total 2 and 3 finished
	/// keeps the whole state unfinished.
	/// </summary>
	public bool IsInitFinish(BattleInitState state)
	{		
		if(!m_InitStateMap.ContainsKey((int)state))
		{
			return true;
		}

		foreach(var initDataSet in m_InitStateMap[(int)state])
		{
			if(((InitData)initDataSet.Value).curNum != ((InitData)initDataSet.Value).totalNum)
			{
				return false;
			}
		}
		
		return true;
	}
	
	public bool IsInitFinish()
	{		
		foreach(var initState in m_InitStateMap)
		{
            if (!IsInitFinish((BattleInitState)initState.Key))
			{
				return false;
			}
		}
		
		return true;
	}
}
