/*
 * Keeps music and sound volume in static fields shared process-wide, both starting at 1.0; the
 * setters store any value as given, without clamping.
 */
using UnityEngine;

public class GameSetting : MonoBehaviour
{
	private static float g_MusicVolume = 1.0f;
	private static float g_SoundVolume = 1.0f;
	
	public static void SetMusicVolume(float fVolume)
	{
		g_MusicVolume = fVolume;
	}
	
	public static void SetSoundVolume(float fVolume)
	{
		g_SoundVolume = fVolume;
	}
	
	public static float MusicVolume
	{
		get
		{
			return g_MusicVolume;
		}
	}
	
	public static float SoundVolume
	{
		get
		{
			return g_SoundVolume;
		}
	}
}
