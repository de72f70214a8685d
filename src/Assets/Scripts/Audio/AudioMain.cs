/*
 * A static hub for all game audio. It drives one shared effect source, found by the name
 * "AudioSound", and one music source, found by the name "AudioBGM". When the shared effect source
 * is busy, it creates extra sources, each carrying an AudioControl. `listSound` tracks every
 * effect source so volume changes reach all of them, and AudioControl removes each created source
 * from it when that source is destroyed. The volume setters update live sources and write a
 * GameSetting struct to disk as raw bytes; InitSetting reads it back.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System;

public class AudioMain : MonoBehaviour {
	
	/// <summary>
	/// Saved byte-for-byte. InitSetting ignores any file whose length differs from Marshal.SizeOf
	/// of this struct, so adding or removing a field makes earlier files be ignored.
	/// </summary>
	public struct GameSetting
	{
		public float fMusicVol;
		public float fSound;
	}
	const string AUDIO_PREFIX = "Audio/";
	public static readonly string SETTIONG_FILE_NAME = "SettingFile";

	public static readonly string MUSIC_BGM_LOGIN = AUDIO_PREFIX + "BGM/LoginBGM";
	public static readonly string MUSIC_BGM_TOWN = AUDIO_PREFIX + "BGM/TownBGM";
	public static readonly string MUSIC_BGM_WORLD = AUDIO_PREFIX + "BGM/WorldBGM";
	public static readonly string MUSIC_BGM_BATTLE = AUDIO_PREFIX + "BGM/BattleBGM";
	public static readonly string AUDIO_NAME_MONEY = AUDIO_PREFIX + "Public/Money";
	public static readonly string AUDIO_NAME_TAG_SHIFT = AUDIO_PREFIX + "Public/TagShift";
	public static readonly string AUDIO_NAME_OPEN = AUDIO_PREFIX + "Public/Open";
	public static readonly string AUDIO_NAME_STARTWORK = AUDIO_PREFIX + "City/StartWork";
	public static readonly string AUDIO_NAME_BUILD = AUDIO_PREFIX + "City/Build";
	public static readonly string AUDIO_NAME_STOPWORK = AUDIO_PREFIX + "City/StopWork";
	public static readonly string AUDIO_NAME_CLICKBUILDING = AUDIO_PREFIX + "City/ClickBuilding";
	public static readonly string AUDIO_NAME_GETGIFT = AUDIO_PREFIX + "Public/GetGift";
	public static readonly string AUDIO_NAME_FOOD = AUDIO_PREFIX + "Public/Food";
	public static readonly string AUDIO_NAME_FIRE = AUDIO_PREFIX + "Public/Fire";
	public static readonly string AUDIO_NAME_CLOSE = AUDIO_PREFIX + "Public/Close";
	public static readonly string AUDIO_NAME_LOGINSUC = AUDIO_PREFIX + "Public/LoginSuc";
	public static readonly string AUDIO_NAME_BATTLE_LOSE = AUDIO_PREFIX + "Battle/BattleLost";
	public static readonly string AUDIO_NAME_BATTLE_WIN = AUDIO_PREFIX + "Battle/BattleWin";
	public static readonly string AUDIO_NAME_ARMYUP = AUDIO_PREFIX + "Army/ArmyUp";
	public static readonly string AUDIO_NAME_LINEUP = AUDIO_PREFIX + "Array/LineUp";
	public static readonly string AUDIO_NAME_STRENGTHEN_SUC = AUDIO_PREFIX + "Bag/StrengthenSuc";
	public static readonly string AUDIO_NAME_PUNCH_SUC = AUDIO_PREFIX + "Bag/PunchSuc";
	public static readonly string AUDIO_NAME_EQUIP_SUC = AUDIO_PREFIX + "Bag/EquipSuc";
	public static readonly string AUDIO_NAME_MASTER_UP = AUDIO_PREFIX + "Master/MasterUp";
	public static readonly string AUDIO_NAME_BUILDING_UP = AUDIO_PREFIX + "Public/BuildindUp";
	public static readonly string AUDIO_NAME_ERROR = AUDIO_PREFIX + "Public/Error";
	public static readonly string AUDIO_NAME_RANK_UP = AUDIO_PREFIX + "Public/RankUp";
	public static readonly string AUDIO_NAME_TASK_FINISH = AUDIO_PREFIX + "Task/TaskFinish";
	public static readonly string AUDIO_NAME_VIP_SUC = AUDIO_PREFIX + "VIP/VipSuc";
	public static readonly string AUDIO_NAME_PET_UP = AUDIO_PREFIX + "Pet/PetUp";
	public static readonly string AUDIO_NAME_DING = AUDIO_PREFIX + "Public/Ding"; 
	public static readonly string AUDIO_NAME_FIREWORKS = AUDIO_PREFIX + "City/FireWorks";
	
	/// <summary>
	/// Only matters when the shared source is already playing. Overwrite restarts it with the new
	/// clip. NotOver drops the request. New, like any other value, plays on an extra source.
	/// </summary>
	public enum STYLE
	{
		Overwrite = 0,
		NotOver,
		New,
	}
	
	/// <summary>
	/// Paths in this list are not played during battle or while the current window is a
	/// DuplicateScenario or DuplicateWorldMap.
	/// </summary>
	static List<string> listTownSound = new List<string>()
	{
		AUDIO_NAME_STARTWORK,
		AUDIO_NAME_STOPWORK,
		AUDIO_NAME_BUILD,
	};
	
	void Start ()
	{
		
	}
	void Update ()
	{
		
	}
	
	public static float MusicVolume
	{
		get { return musicVol; }
		// Every assignment updates live sources and then rewrites the settings file, so each
		// slider step causes a file write.
		set { musicVol = value; UpdateMusic( value ); m_setting.fMusicVol = value; SaveSetting( m_setting ); }
	}
	public static float SoundVolume
	{
		get { return soundVol; }
		set { soundVol = value; UpdateSound( value ); m_setting.fSound = value; SaveSetting( m_setting ); }
	}
	
	public static void RemoveSource(AudioSource src)
	{
		listSound.Remove(src);
		
	}
	
	/**
	 * 创建一个音效播放器，可设定是否循环播放
	 * 
	 **/
	public static AudioSource CreateSource(AudioClip clip,bool loop = false,float fDelay = 0f)
	{
		// The new source is destroyed by its AudioControl once the delay has passed and playback
		// has ended, unless loop is set.
		AudioSource src = NGUITools.AddChild<AudioSource>(null);
		src.volume = SoundVolume;
		src.clip = clip;
		src.loop = loop;
		src.PlayDelayed(fDelay);
		AudioControl control = src.gameObject.AddComponent<AudioControl>();
		control.fDelay = fDelay;
		control.Loop = loop;
		control.source = src;
		src.name = "AudioSource" + listSound.Count;
		listSound.Add(src);
		return src;
	}
	
	/**
	 * 播放音效
	 * 延迟播放可用于此接口
	 **/
	public static void PlaySoundAudio(AudioClip audioClip,float fDelay = 0f)
	{
		// Runs before the null check, so a listener is ensured even when the clip is missing.
		InitListener();
		if (audioClip == null)
		{
			Debug.LogError("audioClip==null");
			return;
		}
		
		// The shared source is looked up only while the field is null, and it is added to
		// listSound at that point so volume updates reach it.
		if(m_sound == null)
		{
			GameObject oSound = GameObject.Find("AudioSound");//必须遵循锁定的命名规则，当音效和音乐一起播放时
			if(oSound != null)
			{
				m_sound = oSound.GetComponent<AudioSource>();
				listSound.Add(m_sound);
			}
		}
		
		// If no "AudioSound" object exists, nothing plays. A busy shared source makes the clip
		// play on a new extra source with the same delay, so overlapping effects don't cut each
		// other off.
		if (m_sound != null)		
		{
			if (!m_sound.isPlaying)
			{
				m_sound.volume = SoundVolume;
				m_sound.clip = audioClip;
				m_sound.PlayDelayed(fDelay);
			}
			else
			{
				CreateSource(audioClip,false,fDelay);
			}
		}
	}
	
	/// <summary>
	/// Search order is an existing listener, then Camera.main, then any camera. If no camera
	/// exists, mListener stays null and the search repeats on the next play call.
	/// </summary>
	private static void InitListener()
	{
		if(mListener == null)
		{
			mListener = FindObjectOfType(typeof(AudioListener)) as AudioListener;
			if(mListener == null)
			{
				Camera cam = Camera.main;
				
				if(cam == null)
					cam = FindObjectOfType(typeof(Camera)) as Camera;
				
				if(cam != null)
				{
					mListener = cam.gameObject.AddComponent<AudioListener>();
				}
			}
			
		}
	}
	
	private static AudioListener mListener;
	
	private static AudioSource m_sound;//音效
	private static AudioSource m_bgm;//背景音乐
	
	private static List<AudioSource> listSound = new List<AudioSource>();//音效管理
	/**
	 * 播放音乐
	 * 
	 **/
	public static void PlayMusicAudio(AudioClip audioClip)
	{
		InitListener();
		
		if (audioClip == null)
		{
			Debug.LogError("Try to play an audioclip = null");
			return;
		}
		
		// Found lazily. StopMusicAudio nulls this field, so the next play finds the object by name
		// again.
		if(m_bgm == null)
		{
			GameObject oBgm = GameObject.Find("AudioBGM");
			if(oBgm != null)
				m_bgm = oBgm.GetComponent<AudioSource>();
		}
		
		if (m_bgm != null)
		{
			// Volume is set on every play, so a change made while music was stopped takes effect
			// here.
			m_bgm.volume = MusicVolume;
			m_bgm.clip = audioClip;
			m_bgm.Play();
		}
	}
	
	public static void PlaySoundAudio(string path,AudioMain.STYLE style = STYLE.New)
	{
		
		// Town sounds are filtered before loading, so suppressed sounds never touch the loader.
		if(listTownSound.Contains(path))
		{
			//跑商，战斗，世界地图不播放商城声音
			if(MasterData.Status == MasterData.MasterStatus.STAT_BATTLE) return;
			if( WndBase.wnd is DuplicateScenario) return;
			if( WndBase.wnd is DuplicateWorldMap) return;
		}
		AudioClip clip = AssetBundleLoader.LoadAudio(path);
		// A null clip is only logged here. With style New, the clip overload then logs again and
		// returns without playing.
		if (clip == null)
			Debug.LogError("[AUDIO] >> null clip = " + path );
		// When the shared source is idle, every style falls through to the normal path below.
		if(m_sound!=null&&m_sound.isPlaying)
		{
			//直接播放
			if(style == STYLE.Overwrite)
			{
				m_sound.volume = SoundVolume;
				m_sound.clip = clip;
				m_sound.Play();
				return;
			}
			else if(style == STYLE.NotOver)
			{
				return;
			}
		}
		
		PlaySoundAudio(clip);//播放不覆盖  覆盖
	}
	public static void PlayDelaySoundAudio(string szPath,float fDelay = 0f)
	{
		PlaySoundAudio(AssetBundleLoader.LoadAudio(szPath),fDelay);
	}
	
	public static void PlayMusicAudio(string path,bool bOverwrite = true)
	{
		// With bOverwrite false, music that is already playing keeps playing and the path is not
		// loaded.
		if (bOverwrite || m_bgm == null || !m_bgm.isPlaying)
			PlayMusicAudio(AssetBundleLoader.LoadAudio(path));
	}
	
	public static void StopMusicAudio()
	{
		if (m_bgm != null)
		{
			m_bgm.Stop();
			m_bgm = null;
		}
	}

	/// <summary>
	/// These 1.0 defaults stay in effect until InitSetting reads a file of the right size.
	/// </summary>
	static GameSetting m_setting = new GameSetting(){fSound = 1.0f,fMusicVol = 1.0f};
	static float musicVol = 1.0f;
	static float soundVol = 1.0f;
	
	public static void SaveSetting(AudioMain.GameSetting setting)
	{
		byte[] bytes = Converter.Struct2Bytes(setting);
		ToolFile.SaveByte(string.Empty,SETTIONG_FILE_NAME,bytes);
	}
	
	public static void InitSetting()
	{
		byte [] bytes = ToolFile.ReadByte(string.Empty,SETTIONG_FILE_NAME);
		// A missing file or one of the wrong size leaves the defaults untouched.
		if(bytes == null || bytes.Length != Marshal.SizeOf(typeof(GameSetting)))
		{
			return;
		}
		m_setting = Converter.Bytes2Struct<AudioMain.GameSetting>(bytes);
		
		// The fields are written directly rather than through the properties, so loading does not
		// save the file again.
		musicVol = m_setting.fMusicVol;
		soundVol = m_setting.fSound;
		
		UpdateSound(soundVol);
		UpdateMusic(musicVol);
	}
	
	private static void UpdateSound(float fValue)
	{
		foreach (AudioSource src in listSound)
		{
			// Unity's bool conversion skips sources that were destroyed but are still listed.
			if (src)
				src.volume = fValue;
		}
	}
	
	private static void UpdateMusic(float fValue)
	{
		// A stopped music source is left alone; it picks up musicVol the next time PlayMusicAudio
		// runs.
		if (m_bgm != null && m_bgm.isPlaying)
		{
			m_bgm.volume = fValue;
		}
	}
}
