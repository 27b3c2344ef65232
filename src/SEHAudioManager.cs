/*
 * Plays clips from the Resources Audio folder through one persistent manager, which creates itself
 * the first time it is accessed. Each clip id gets its own child object with an AudioSource,
 * wrapped in an SEHAudioUnit and cached, so replaying an id restarts that same source instead of
 * adding another. Playback is skipped when the player's music or sound setting is off, and most
 * bulk stop, mute, volume and resume methods pick units by their Sound or Background type. Clips
 * loaded by AdvanceResLoad are used before a direct load is tried.
 */
using System.Collections.Generic;
using UnityEngine;

public class SEHAudioManager : MonoBehaviour
{
    /// <summary>
    /// 做一个线程安全的单例对象
    /// </summary>
    private static object mLock = new object();

    /// <summary>
    /// 单例的实例
    /// </summary>
    private static SEHAudioManager mInstance = null;

    /// <summary>
    /// 预加载的声音
    /// </summary>
    private string[] mPreLoadName = AudioNameDef.s_PreLoadName;

    /// <summary>
    /// 预加载的声音字典
    /// </summary>

    private Dictionary<string, AudioClip> mDicPreLoad = new Dictionary<string, AudioClip>();

    /// <summary>
    /// 声音资源的字典
    /// </summary>
    private Dictionary<string, SEHAudioUnit> AudioDic = new Dictionary<string, SEHAudioUnit>();

    /// <summary>
    /// 外部获取实例用的静态属性
    /// </summary>
    public static SEHAudioManager Instance
    {
        get
        {
            // Creation happens once: the new object gets this component and an AudioListener, and
            // it survives scene loads.
            lock (mLock)
            {
                if (null == mInstance)
                {
                    // 创建一个游戏对象
                    GameObject go = new GameObject("SEHAudioManager");
                    // 给这个对象挂载单例脚本组件
                    mInstance = go.AddComponent<SEHAudioManager>();
                    // 挂载声音监听器
                    Init();
                    DontDestroyOnLoad(go);
                }

                return mInstance;
            }
        }
    }

    /// <summary>
    /// 初始化函数
    /// </summary>
    private static void Init()
    {
        mInstance.gameObject.AddComponent<AudioListener>();
    }

    public void AdvanceResLoad()
    {
        // Loads each preload name once; names already loaded are skipped, and names missing from
        // Audio/ are logged and skipped.
        for (int i = 0, max = mPreLoadName.Length; i < max; i++)
        {
            if (mDicPreLoad.ContainsKey(mPreLoadName[i]))
            {
                continue;
            }

            AudioClip clip = Resources.Load<AudioClip>(string.Format("Audio/{0}", mPreLoadName[i]));
            if (clip == null)
            {
                Debug.LogError("没有这个声音 = " + mPreLoadName[i]);
                continue;
            }

            mDicPreLoad.Add(mPreLoadName[i], clip);
        }
    }

    /// <summary>
    /// 播放声音(_type=BGM   背景类型音乐)
    /// </summary>
    public SEHAudioUnit PlayAudio(string audioId, bool loop = false, bool isPlayOnAwake = true,
        AudioType type = AudioType.Sound)
    {
        // Background clips need pMusic to be set, and every other type is blocked when pSound is
        // 0; both cases return null before anything is loaded or created.
        if (type == AudioType.Background)
        {
            if (!PlayerData.Instance.pMusic)
                return null;
        }
        else
        {
            if (PlayerData.Instance.pSound == 0)
                return null;
        }

        // 声音实例
        SEHAudioUnit unit = null;

        // 如果没有这个实例就创建一个
        if (!AudioDic.ContainsKey(audioId))
        {
            AudioClip clip = null;
            if (mDicPreLoad.ContainsKey(audioId))
            {
                clip = mDicPreLoad[audioId];
            }
            else
            {
                clip = Resources.Load<AudioClip>(string.Format("Audio/{0}", audioId));
            }
            if (clip == null)
            {
                Debug.LogError("没有这个声音 = " + audioId);
                return null;
            }

            // 创建一个物体
            GameObject go = new GameObject(string.Format("Audio_{0}", audioId));
            // Parented to the manager at zero offset, so the source sits on the manager's
            // AudioListener and lives as long as the manager.
            go.transform.parent = mInstance.transform;
            go.transform.localPosition = Vector3.zero;            

            AudioSource audioSource = go.AddComponent<AudioSource>();
            audioSource.clip = clip;
            audioSource.loop = loop;
            audioSource.playOnAwake = isPlayOnAwake;
            // Play is called directly, so the clip starts whether or not isPlayOnAwake is set.
            audioSource.Play();

            // Units are cached per id, so the first call fixes loop, isPlayOnAwake and type; later
            // calls that pass other values keep the first settings.
            unit = new SEHAudioUnit(audioId, type, audioSource);
            this.AudioDic.Add(audioId, unit);
        }
        else
        {
            unit = this.AudioDic[audioId];
            if (unit != null)
            {
                //如果已经在播放则先停止播放，否则会出现声音重叠
                if (unit.pAudioSource.isPlaying == true)
                {
                    unit.Stop();
                }
                unit.Play();
            }
        }
        return unit;
    }

    /// <summary>
    /// 播放声音并设置音调
    /// </summary>
    public SEHAudioUnit PlayAudioSoundPitch(string audioId,float _value)
    {
        // Goes through PlayAudio as a Sound, so it returns null when sound is off or the clip is
        // missing, and the pitch is set only on a unit that exists.
        SEHAudioUnit unit = PlayAudio(audioId, false, true, AudioType.Sound);
        if (unit == null)
            return null;
        unit.Pitch(_value);       
        return unit;
    }

    /// <summary>
    /// 获取音频的时间(秒)
    /// </summary>
    public float GetAudioTime(string audioId)
    {
        // Returns 0 for ids that were never played, even when the clip exists in Resources.
        if (this.AudioDic.ContainsKey(audioId))
        {
            return this.AudioDic[audioId].pAudioSource.clip.length;
        }
        return 0;
    }

    /// <summary>
    /// 停止声音
    /// </summary>
    public void StopAudio(string audioId)
    {
        if (this.AudioDic.ContainsKey(audioId))
        {
            this.AudioDic[audioId].Stop();
        }
    }

    /// <summary>
    /// 停止所有声音
    /// </summary>
    public void StopAllAudio()
    {
        foreach (string key in this.AudioDic.Keys)
        {
			// Only Sound units are stopped; background music keeps playing.
			if(this.AudioDic[key].pAudioType == AudioType.Sound)
            {
				this.AudioDic[key].Stop();
			}            
        }
    }

    /// <summary>
    /// 停止背景音乐
    /// </summary>
    public void StopBackground()
    {
        foreach (string key in this.AudioDic.Keys)
        {
            if (this.AudioDic[key].pAudioType == AudioType.Background)
            {
                this.AudioDic[key].Stop();
            }
        }
    }

    public void MuteBackground(bool isMute)
    {
        foreach(string key in this.AudioDic.Keys)
        {
            if (this.AudioDic[key].pAudioType == AudioType.Background)
            {
                this.AudioDic[key].pAudioSource.mute = isMute;
            }
        }
    }

    /// <summary>
    /// 根据ID判断当前声音是否已经被加载
    /// </summary>
    public bool IsHasAudio(string audioId)
    {
        // True once PlayAudio has created a unit for the id, whether or not it is playing.
        return this.AudioDic.ContainsKey(audioId);
    }

	/// <summary>
    /// 设置声音的音调
    /// </summary>
    public void SetAudioPitch(string audio,float pitch)
    {
        if (this.AudioDic.ContainsKey(audio))
        {
			this.AudioDic[audio].pAudioSource.pitch = pitch;
        }
    }

    /// <summary>
    /// 返回当前的音乐是否还在播放（音乐为空时返回false）
    /// </summary>
    public bool IsAudioPlaying(string audioId)
    {
        bool result = false;
        if (this.AudioDic.ContainsKey(audioId))
        {
            SEHAudioUnit unit = this.AudioDic[audioId];
            if (unit != null)
            {
                result = unit.pAudioSource.isPlaying;
            }
        }
        return result;
    }

    /// <summary>
    /// 删除音频资源
    /// </summary>
    public void RemoveAudio(string audioId)
    {
        // Removing the key lets the next PlayAudio for this id build a fresh unit and reload the
        // clip.
        if (this.AudioDic.ContainsKey(audioId))
        {
            this.AudioDic[audioId].Destroy();
            this.AudioDic.Remove(audioId);            
        }
    }

    /// <summary>
    /// 清理
    /// </summary>
    public void ClearAllAudio()
    {
        if (AudioDic != null)
        {
            // Every unit is stopped and destroyed before the dictionary is cleared, so later
            // PlayAudio calls reload their clips.
            foreach (string key in AudioDic.Keys)
            {
                AudioDic[key].Stop();
                AudioDic[key].Destroy();
            }
            AudioDic.Clear();
        }
    }

    /// <summary>
    /// 是否恢复背景音乐
    /// </summary>
    public void ResumeBGM(bool resume)
    {
        foreach(string key in AudioDic.Keys)
        {
            if (AudioDic[key].pAudioType == AudioType.Background)
            {
                AudioDic[key].ResumeAudio(resume);                
            }
        }
    }

    public void MuteAllAudio(bool _mute)
    {
        foreach (string key in AudioDic.Keys)
        {
            // Mutes every unit regardless of type; LoadGame calls this with the inverse of the
            // focus state.
            AudioDic[key].pAudioSource.mute = _mute;
        }
    }

    /// <summary>
    /// 设置背景音乐音量大小
    /// </summary>
    public void SetBGVolume(float value)
    {
        foreach (string key in AudioDic.Keys)
        {
            if (AudioDic[key].pAudioType == AudioType.Background)
            {
                AudioDic[key].SetVolume(value);
            }
        }
    }

    private void OnDestroy()
    {
        // Only the preloaded clip references are dropped; the unit objects are children of this
        // object and are destroyed with it.
        this.mDicPreLoad.Clear();
    }
}
