/*
 * Plays one looping background track and one-shot sound effects, loaded by name from Resources
 * folders, through two AudioSources that Awake adds to this object. A PlayerPrefs flag, read in
 * Awake and written by SetSoundOpen, gates every play call. curMusicName records the loaded
 * background track, so repeat requests for it do nothing until a stop clears the name.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using SolrotixUtils;

public class AudioManager : SingletonMonoBehaviour<AudioManager>
{
    private const string PATH_SE = "audio/se/";
    private const string PATH_BGM = "audio/bgm/";

    public AudioSource curAudioSE;
    public AudioSource curAudioBGM;

    public Queue shortAudioPool;

    private AudioClip audioClip;
    private string curMusicName = "";
    private int volumeSE = 1;
    private int volumeBGM = 1;
    public bool canPlaySound = true;

    private void Awake()
    {
        PlayerPrefs.GetFloat("_audio_bgm_volume", 1.0f);
        PlayerPrefs.GetFloat("_audio_se_volume", 1.0f);
        // Stored as int 1 or 0; a missing key reads as 1, so sound is on by default.
        canPlaySound = (PlayerPrefs.GetInt("_can_play_sound", 1) == 1 ? true : false);
        // 音效
        curAudioSE = gameObject.AddComponent<AudioSource>();
        curAudioSE.loop = false;
        // 背景音乐
        curAudioBGM = gameObject.AddComponent<AudioSource>();
        curAudioBGM.loop = true;
    }

    /// <summary>
    /// 设置是否允许AudioManager播放声音
    /// </summary>
    /// <param name="open"></param>
    public void SetSoundOpen(bool open)
    {
        canPlaySound = open;
        // Only later play calls are affected; sounds already playing keep going.
        PlayerPrefs.SetInt("_can_play_sound", open ? 1 : 0);
    }

    /// <summary>
    /// 播放背景音乐
    /// </summary>
    /// <param name="fileName">audio文件名称</param>
    /// <param name="volume"></param>
    /// <param name="fade"></param>
    /// <param name="fadeTime"></param>
    public void PlayBGM(string fileName, float volume = 1.0f, bool fade = false, float fadeTime = 0.5f)
    {
        if (!canPlaySound || volumeBGM <= 0) return;

        // Requesting the current track returns without restarting it, so calling PlayBGM("x")
        // twice plays x once.
        if (!fileName.Equals(curMusicName))
        {
            curMusicName = fileName;
            audioClip = Resources.Load(PATH_BGM + fileName) as AudioClip;
            curAudioBGM.clip = audioClip;
            curAudioBGM.volume = volume * volumeBGM;
            curAudioBGM.Play();
            // From(0) drops the volume to 0 and tweens it back up to the level set above over
            // fadeTime.
            if (fade) curAudioBGM.DOFade(volume * volumeBGM, fadeTime).From(0.0f);
        }
    }

    /// <summary>
    /// 停止背景音乐
    /// </summary>
    /// <param name="fade"></param>
    /// <param name="fadeTime"></param>
    public void StopBGM(bool fade = false, float fadeTime = 0.5f)
    {
        if (fade)
        {
            // The name is cleared only when the fade ends, so a PlayBGM for the same name during
            // the fade is still skipped.
            curAudioBGM.DOFade(0.0f, fadeTime).OnComplete(() =>
            {
                curAudioBGM.Stop();
                curMusicName = "";
            });
        }
        else
        {
            curAudioBGM.Stop();
            curMusicName = "";
        }
    }

    /// <summary>
    /// 播放指定位置音效
    /// </summary>
    /// <param name="position"></param>
    /// <param name="fileName"></param>
    public void PlayAtPoint(Vector3 position, string fileName)
    {
        if (!canPlaySound || volumeSE <= 0) return;
        audioClip = Resources.Load(PATH_SE + fileName) as AudioClip;
        // Plays on a temporary source Unity creates at the position, so curAudioSE's volume does
        // not apply.
        AudioSource.PlayClipAtPoint(audioClip, position);
    }

    /// <summary>
    /// 播放普通音效
    /// </summary>
    /// <param name="fileName"></param>
    /// <param name="volume"></param>
    public void Play(string fileName, float volume = 1.0f)
    {
        if (!canPlaySound || volumeSE <= 0) return;
        audioClip = Resources.Load(PATH_SE + fileName) as AudioClip;
        // Source volume also scales every one-shot still playing on curAudioSE, not just this one.
        curAudioSE.volume = volume * volumeSE;
        curAudioSE.PlayOneShot(audioClip);
    }

    /// <summary>
    /// 停止所有音效
    /// </summary>
    public void Stop()
    {
        // Ends every one-shot on curAudioSE; clips started by PlayAtPoint are on other sources and
        // keep playing.
        curAudioSE.Stop();
        curMusicName = "";
    }
}
