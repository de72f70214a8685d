/*
 * Keyed store that maps int slot IDs to values, or to sub-maps of long keys, with optional
 * timestamps for expiry checks. When timing is on, value types are stored wrapped with Time.time
 * and unwrapped on read, and IsDataValid compares that stamp with the valid time given at
 * construction. Typed getters return default structs for missing entries, and static helpers set
 * and test bits in an int status word.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ClientData
{
	public object this[int index]{
		get{
			object objOut = null;
			if( ! mDictData.TryGetValue(index, out objOut) ){
			}
			// Only value types are wrapped when stored, so only they are unwrapped here.
			ValueType objData = objOut as ValueType;
			if( objOut != null && objData != null && mTiming ){
				return ((TimingData)objOut).data;
			}
			return objOut;
		}
		set{
			// Setting null just removes the slot.
			mDictData.Remove(index);
			if( value != null ){
				ValueType objData = value as ValueType;
				
				mDictData.Add(index, mTiming && objData!=null ? 
				              new TimingData(){time=Time.time, data=objData}:value);
			}
		}
	}
	
	public ValueType this[int index, long key]{
		get{
			XMap<long, ValueType> objDict = this[index] as XMap<long, ValueType>;
			ValueType objOut = null;
			if( objDict != null ){
				objDict.TryGetValue(key, out objOut);
			}else{
			}
			
			if( objOut != null && mTiming ){
				return ((TimingData)objOut).data;
			}
			return objOut;
		}
		set{
			object objDict = null;
			XMap<long, ValueType> objDictData = null;
			
			if( mDictData.TryGetValue(index, out objDict) ){
				objDictData = objDict as XMap<long, ValueType>;
			}
			// The sub-map for a slot is created on its first write.
			if( objDictData == null ){
				objDictData = new XMap<long, ValueType>();
				mDictData.Add(index, objDictData);
			}else{
			}
			
			objDictData.Remove(key);
			if( value != null ){
				objDictData.Add(key, mTiming ? 
				                new TimingData(){time=Time.time, data=value} : value);
			}
		}
	}
	
	/// <summary>
	/// Gives false and a default T when the slot is empty.
	/// </summary>
	public bool tryGetData<T>(int dataID, out T Value) where T : struct{
		object objTemp = this[dataID];
		if( objTemp == null ){
			Value = new T();
		}else{
			Value = (T)objTemp;
		}
		
		return objTemp != null;
	}
	
	public bool tryGetData<T>(int dataID, long key , out T Value) where T : struct{
		object objTemp = this[dataID, key];
		if( objTemp == null ){
			Value = new T();
		}else{
			Value = (T)objTemp;
		}
		
		return objTemp != null;
	}
	
	/// <summary>
	/// Returns the first stored value of type T in the map's enumeration order, or default when
	/// none matches.
	/// </summary>
	public T GetData<T>() where T : struct{
		foreach( object obj in mDictData.Values ){
			object val = ( mTiming && obj is TimingData ) ? ((TimingData)obj).data : obj;
			if( val is T ) return (T)val;
		}
		
		return default(T);
	}
	
	public T GetData<T>(int dataID) where T : struct{
		T out_data;
		tryGetData<T>(dataID, out out_data);
		return out_data;
	}
	
	
	public T GetData<T>(int dataID, long key) where T : struct{
		T out_data;
		tryGetData<T>(dataID, key, out out_data);
		return out_data;
	}
	
	public XMap<long, ValueType> GetDict(int dataID){
		XMap<long, ValueType> out_dict = this[dataID] as XMap<long, ValueType>;
		if( out_dict == null ) {
			out_dict = new XMap<long, ValueType>( );
		}
		
		return out_dict;
	}
	
	public bool IsDataValid(int dataID){
		bool IsValid = true;
		
		object objTemp;
		if( mTiming && mDictData.TryGetValue(dataID, out objTemp) && objTemp != null ){
			// Example: data stored at 100 s with a valid time of 600 becomes invalid from 700 s.
			// Untimed or missing data counts as valid.
			if( ((TimingData)objTemp).time + mValidTime <= Time.time ){
				IsValid = false;
			}
		}
		return IsValid;
	}
	
	public bool IsDataValid(int dataID, long key){
		bool IsValid = true;
		
		object objTemp;
		if( mTiming && mDictData.TryGetValue(dataID, out objTemp) ){
			XMap<long, ValueType> objDict = objTemp as XMap<long, ValueType>;
			ValueType outData;
			if( objDict.TryGetValue(key, out outData) && outData != null ){
				if( ((TimingData)outData).time + mValidTime <= Time.time ){
					IsValid = false;
				}
			}
		}
		return IsValid;
	}
	
	public bool hasData(int dataID){
		bool bResult = true;
		
		object objTemp = this[dataID];
		
		XMap<long, ValueType> objDict = objTemp as XMap<long, ValueType>;
		
		// An empty sub-map counts as no data.
		if (objTemp == null || ( objDict != null && objDict.Count == 0) ) {
			bResult = false;
		}
		
		return bResult;
	}
	
	public bool hasData(int dataID, long key){
		return this[dataID,key] != null;
	}
	
	public delegate void EachKeyValue(long key, ValueType val, int index);
	
	/// <summary>
	/// The callback gets each key and value, along with a running index that starts at 0.
	/// </summary>
	public void Handle(int dataID, EachKeyValue fnKeyValue){
		if( fnKeyValue != null ){
			XMap<long, ValueType> objDict = this[dataID] as XMap<long, ValueType>;
			if( objDict != null ){
				int iCount = 0;
				foreach( KeyValuePair<long, ValueType> item in objDict ){
					fnKeyValue(item.Key, item.Value, iCount++);
				}
			}
		}
	}
	
	public static void SetStatus(int flag, ref int iStatus){
		// flag&0x1f keeps the shift within 0..31, so flag 2 sets the value 4.
		iStatus |= ( 1 << ( flag&0x1f ) );
	}
	
	public static void UnsetStatus(int flag, ref int iStatus){
		iStatus &= ~( 1 << ( flag&0x1f ) );
	}
	
	public static bool GetStatus(int flag, int iStatus){
		return ( ( iStatus & (1 << flag) ) != 0 );
	}
	
	// 上下线 (CMD_G_FightTeam_Line.iLine): 代码里没有定出在线的值, 取 1 (同 ClanData.FLAG_ONLINE 的 1)
	public enum em_Line{
		CLIENT_LINE_ONLINE = 1,
	}
	
	protected ClientData(bool timing, float validTime){
		mTiming = timing;
		mValidTime = validTime;
	}
	
	private struct TimingData{
		public float time;
		public ValueType data;
	}
	private bool mTiming;
	private float mValidTime;
	private XMap<int, object> mDictData = new XMap<int, object>();
}
