/*
 * Plays the game's sounds through three sources: looping background music, one looping movement
 * source whose clip switches between walk, dig and fly sounds, and a one-shot source for
 * everything else. The on/off setting is stored in PlayerPrefs under AUDIO_OPEN, 1 for on and 0
 * for off, defaulting to on. It is applied by muting all three sources, so clips keep playing
 * silently rather than stopping.
 */
using UnityEngine;

/// <summary>
/// 声音：背景音乐、走/挖/飞的循环音效、其它一次性音效；开关记在 PlayerPrefs 里
/// </summary>
public class AudioManager : MonoBehaviour
{
	public const string AUDIO_OPEN = "audio_open";

	public static AudioManager instance;

	public AudioSource musicSource;     // 背景音乐
	public AudioSource moveSource;      // 走、挖、飞（循环）
	public AudioSource soundSource;     // 其它音效（一次性）

	public AudioClip BackGroundMusic;
	public AudioClip Click;
	public AudioClip Bomb;
	public AudioClip Buy;
	public AudioClip Sell;
	public AudioClip Upgrade;
	public AudioClip Win;
	public AudioClip Gameover;
	public AudioClip Second;
	public AudioClip HurtVoise;
	public AudioClip PickUpVoise;
	public AudioClip PickUp2Voise;
	public AudioClip Walk;
	public AudioClip Dug;
	public AudioClip Dug2;
	public AudioClip Fly;

	void Awake()
	{
		instance = this;
		musicSource.loop = true;
		moveSource.loop = true;
		soundSource.loop = false;

		// Any stored value other than 1 counts as off.
		SetMute(PlayerPrefs.GetInt(AUDIO_OPEN, 1) != 1);
	}

	/// <summary>
	/// 开启声音
	/// </summary>
	public void AudioOpen()
	{
		PlayerPrefs.SetInt(AUDIO_OPEN, 1);
		SetMute(false);
	}

	/// <summary>
	/// 关闭声音
	/// </summary>
	public void AudioClose()
	{
		PlayerPrefs.SetInt(AUDIO_OPEN, 0);
		SetMute(true);
	}

	private void SetMute(bool mute)
	{
		musicSource.mute = mute;
		moveSource.mute = mute;
		soundSource.mute = mute;
	}

	private void PlaySound(AudioClip clip)
	{
		// Unassigned clips are skipped without error.
		if (clip != null)
		{
			soundSource.PlayOneShot(clip);
		}
	}

	private void PlayMove(AudioClip clip)
	{
		if (clip == null)
		{
			moveSource.Stop();
			return;
		}
		// A repeated call for the clip already playing returns here, so the loop is not restarted
		// from its beginning on each call.
		if (moveSource.clip == clip && moveSource.isPlaying)
		{
			return;
		}
		moveSource.clip = clip;
		moveSource.Play();
	}

	public void PlayBackGroundMusic()
	{
		if (BackGroundMusic == null)
		{
			return;
		}
		if (musicSource.clip == BackGroundMusic && musicSource.isPlaying)
		{
			return;
		}
		musicSource.clip = BackGroundMusic;
		musicSource.Play();
	}

	public void PlayClick()
	{
		PlaySound(Click);
	}

	public void PlayBomb()
	{
		PlaySound(Bomb);
	}

	public void PlayBuy()
	{
		PlaySound(Buy);
	}

	public void PlaySell()
	{
		PlaySound(Sell);
	}

	public void PlayUpgrade()
	{
		PlaySound(Upgrade);
	}

	public void PlayWin()
	{
		PlaySound(Win);
	}

	public void PlayGameover()
	{
		// The movement loop is stopped first so walking or digging does not go on under the
		// game-over sound.
		moveSource.Stop();
		PlaySound(Gameover);
	}

	public void PlaySecond()
	{
		PlaySound(Second);
	}

	public void PlayHurtVoise()
	{
		PlaySound(HurtVoise);
	}

	public void PlayPickUpVoise()
	{
		PlaySound(PickUpVoise);
	}

	public void PlayPickUp2Voise()
	{
		PlaySound(PickUp2Voise);
	}

	public void PlayWalk()
	{
		PlayMove(Walk);
	}

	public void PlayDug()
	{
		PlayMove(Dug);
	}

	public void PlayDug2()
	{
		PlayMove(Dug2);
	}

	public void PlayFly()
	{
		PlayMove(Fly);
	}

	/// <summary>
	/// 站着不动：走、挖、飞的声音停下
	/// </summary>
	public void PlayIdle()
	{
		PlayMove(null);
	}
}
