/*
 * Plays music and effects. Awake creates one AudioSource per SFX clip and a single looping music
 * source, each under its own child object. PlaySFX and PlayBGM select clips by array index, and
 * PauseBGM either pauses at once or fades out over real time before pausing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour 
{
	public AudioClip[] BGM;
	public AudioClip[] SFX;

    private GameObject poolBGM;
	private GameObject poolSFX;
	private AudioSource sourceBGM;
	private AudioSource[] sourceSFX;

	private void Awake()
	{
		Singleton<SoundManager>.Instance = this;
		poolBGM = new GameObject();
		poolBGM.name = "BGM";
		poolBGM.transform.parent = this.transform;
		poolSFX = new GameObject();
		poolSFX.name = "SFX";
		poolSFX.transform.parent = this.transform;

        // One source per clip lets different effects overlap.
        sourceSFX = new AudioSource[SFX.Length];
        for (int i = 0; i < SFX.Length; i++)
        {
			sourceSFX[i] = poolSFX.AddComponent<AudioSource>();
			sourceSFX[i].playOnAwake = false;
			sourceSFX[i].clip = SFX[i];
        }
		
		sourceBGM = poolBGM.AddComponent<AudioSource>();
		sourceBGM.playOnAwake = false;
		sourceBGM.loop = true;
	}

    public void PlaySFX(int id)
    {
		sourceSFX[id].Play();
    }

    public void PlayBGM(int id)
    {
		// Volume is reset here because FadeBGM leaves it lowered; a fade still running is stopped.
		StopAllCoroutines();
		sourceBGM.volume = 1f;
		sourceBGM.clip = BGM[id];
		sourceBGM.time = 0f;
		sourceBGM.Play();
    }

	public void PauseBGM(float fadeTime)
	{
		if (fadeTime > 0f)
		{
			StartCoroutine(FadeBGM(fadeTime));
		}
		else
		{
			sourceBGM.Pause();
		}
	}

	public void UnpauseBGM()
	{
		// Cancels any fade still running and restores full volume before resuming.
		StopAllCoroutines();
		sourceBGM.volume = 1f;
		sourceBGM.Play();
	}

    private IEnumerator FadeBGM(float time)
    {
		float vol = sourceBGM.volume;
		float rtime = Time.realtimeSinceStartup;
        while (true)
        {
			// t is the elapsed fraction of the fade; fading from volume 1 over 2 seconds gives
			// 0.75 after 0.5 seconds. Real time keeps the fade independent of the time scale.
			float t = (Time.realtimeSinceStartup - rtime) / time;
			if (t < 1f)
			{
				sourceBGM.volume = (1f - t) * vol;
				yield return 0;
			}
			else
			{
				break;
			}
        }
		sourceBGM.Pause();
    }
}
