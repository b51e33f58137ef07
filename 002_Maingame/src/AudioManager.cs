/*
 * Plays background music on one dedicated AudioSource and sound effects on a growing pool of extra
 * AudioSources. Clips are looked up by name in dictionaries built from the inspector lists. Start
 * must run before clips can be played or added: it reads the on/off settings, creates the sources
 * and dictionaries, then plays any BGM requested earlier. PlayBGM calls made before that point are
 * queued in _queBgmName and _queBgmLoop. The enum overloads of PlaySE map each DefsSound.SE value
 * to a clip name and then take the same string path.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;


public class AudioManager : SingletonMonoBehaviour<AudioManager>
{
    public List<AudioClip> BGMList;
    public List<AudioClip> SEList;

    /// <summary>
    /// Upper bound on pooled SE sources; once that many exist and all are busy, further effect
    /// requests are dropped, not queued.
    /// </summary>
    public int MaxSE = 10;
    private string _queBgmName = string.Empty;
    /// <summary>
    /// Settings flags read from PlayerPrefs; 0 turns the channel off and any other value leaves it
    /// on.
    /// </summary>
    private int _bgmConf = 1;
    private int _seConf = 1;
    private AudioSource bgmSource;
    private List<AudioSource> seSources;

    private Dictionary<string, AudioClip> bgmDict;
    private Dictionary<string, AudioClip> seDict;
    private bool _isInit = false;
    private bool _queBgmLoop = false;

    /// <summary>
    /// Set by every PlayBGM call, even one skipped because BGM is off, so PlayLastCallBGM can
    /// replay that name later.
    /// </summary>
    private string lastCallBgmName = string.Empty;

    public void Start()
    {
        LoadConf();

        // Adds a listener here only when no enabled AudioListener exists in the scene, so sound is
        // heard without a second active listener.
        if (FindObjectsOfType(typeof (AudioListener)).All(o => !((AudioListener) o).enabled))
        {
            gameObject.AddComponent<AudioListener>();
        }

        bgmSource = gameObject.AddComponent<AudioSource>();
        seSources = new List<AudioSource>();

        if (_isInit)
        {
            return;
        }

        bgmDict = new Dictionary<string, AudioClip>();
        seDict = new Dictionary<string, AudioClip>();

        // Keeps the first clip for each name; a later clip in the lists with the same name is
        // ignored instead of throwing on a duplicate key.
        Action<Dictionary<string, AudioClip>, AudioClip> addClipDict = (dict, c) =>
                                             {
                                                 if (!dict.ContainsKey(c.name))
                                                 {
                                                     dict.Add(c.name, c);
                                                 }
                                             };

        BGMList.ForEach(bgm => addClipDict(bgmDict, bgm));
        SEList.ForEach(se => addClipDict(seDict, se));

        _isInit = true;

        // Plays the BGM that PlayBGM queued before initialisation finished.
        if (_queBgmName.Length > 0)
        {
            PlayBGM(_queBgmName, _queBgmLoop);
        }
    }

    /** 設定ファイルの再取得 */
    public void LoadConf()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so with no saved setting both channels
        // count as off.
        _bgmConf = PlayerPrefs.GetInt(Defs.PLAYER_PREFS_KEY.CONF_SYS_BGM.ToString());
        _seConf = PlayerPrefs.GetInt(Defs.PLAYER_PREFS_KEY.CONF_SYS_SE.ToString());
    }

    public void PlaySE(string seName, float volume, bool Loop)
    {
        InternalPlaySE(seName, volume, Loop);
    }

    public void PlaySE(string seName)
    {
        InternalPlaySE(seName, 1.0f, false);
    }

    private void InternalPlaySE(string seName, float volume, bool Loop)
    {
        if (_seConf == 0)
        {
            return;
        }

        // An unknown name throws ArgumentException only when SE is on; with SE off, even unknown
        // names return silently.
        if (!seDict.ContainsKey(seName))
        {
            throw new ArgumentException(seName + " not found", "seName");
        }

        // Reuses the first idle pooled source. Example with MaxSE 10: if 3 sources exist and all
        // are playing, a fourth is added; if 10 exist and all are playing, the request is logged
        // and dropped.
        AudioSource source = seSources.FirstOrDefault(s => !s.isPlaying);

        if (source == null)
        {
            if (seSources.Count >= MaxSE)
            {
                Lg.d("SE AudioSource is full");
                return;
            }

            source = gameObject.AddComponent<AudioSource>();
            seSources.Add(source);
        }

        source.clip = seDict[seName];
        source.volume = volume;
        // The loop flag is set on every play, so a reused source takes the flag of the new request.
        source.loop = Loop;
        source.Play();
    }
    /** 
     * ループしているSEを止める 
     */
    public void StopLoopSE()
    {
        seSources.ForEach(
            s =>
                {
                    if (s.loop)
                    {
                        s.loop = false;
                        s.Stop();
                    }
                });
    }

    /**
     * 再生中のSEを止める
     */
    public void StopSE()
    {
        seSources.ForEach(
            s =>
            {
                s.Stop();
            });
    }

    public void PlayBGM(string bgmName, bool isLoop)
    {
        
        lastCallBgmName = bgmName;

        if (_bgmConf == 0)
        {
            return;
        }

        // Before Start finishes, the request is stored and replayed by Start; a later call
        // overwrites an earlier queued one.
        if (!_isInit)
        {
            _queBgmName = bgmName;
            _queBgmLoop = isLoop;
            return;
        }
        _queBgmName = string.Empty;
        _queBgmLoop = false;

        if (!bgmDict.ContainsKey(bgmName))
        {
            throw new ArgumentException(bgmName + " not found", "bgmName");
        }

        // Asking for the clip already assigned leaves it playing from its current position, and
        // this call's loop flag is not applied.
        if (bgmSource.clip == bgmDict[bgmName])
        {
            return;
        }

        bgmSource.loop = isLoop;
        bgmSource.Stop();
        bgmSource.clip = bgmDict[bgmName];
        bgmSource.Play();
    }

    /** 直前に指定したBGMを再生する(チュートリアルとバトルで区分したくないもの用) */
    public void PlayLastCallBGM(){

        if (_bgmConf == 0)
        {
            return;
        }
        
        // Before initialisation only the name is queued; the queued loop flag keeps whatever value
        // it already had.
        if (!_isInit)
        {
            _queBgmName = lastCallBgmName;
            return;
        }
        _queBgmName = string.Empty;
        _queBgmLoop = false;

        if (!bgmDict.ContainsKey(lastCallBgmName))
        {
            throw new ArgumentException(lastCallBgmName + " not found", "lastCallBgmName");
        }

        if (bgmSource.clip == bgmDict[lastCallBgmName])
        {
            return;
        }

        // Unlike PlayBGM, this path always loops.
        bgmSource.loop = true;
        bgmSource.Stop();
        bgmSource.clip = bgmDict[lastCallBgmName];
        bgmSource.Play();
    }

    public void StopBGM()
    {
        if (bgmSource != null)
        {
            bgmSource.Stop();
            // Clearing the clip means a later PlayBGM with the same name restarts it instead of
            // being skipped by the same-clip check.
            bgmSource.clip = null;
        }
    }
    /// <summary>
    /// BGMをクリップを追加する
    /// </summary>
    public void AddBGMClip(AudioClip bgmClip)
    {
        // Needs Start to have created the dictionaries; a clip whose name is already present is
        // ignored.
        if (!bgmDict.ContainsKey(bgmClip.name))
        {
            bgmDict.Add(bgmClip.name, bgmClip);
        }
    }
    /// <summary>
    /// SEクリップを追加する
    /// </summary>
    public void AddSEClip(AudioClip seClip)
    {
        if (!seDict.ContainsKey(seClip.name))
        {
            seDict.Add(seClip.name, seClip);
        }
    }
    /// <summary>
    /// 指定したBGMクリップを破棄する
    /// </summary>
    /// <param name="bgmName"></param>
    public	void RemoveBGM(string bgmName)
    {
        if (bgmDict != null)
        {
            bgmDict.Remove(bgmName);
        }
    }
    /// <summary>
    /// 指定したSEクリップを破棄する
    /// </summary>
    public	void RemoveSE(string seName)
    {
        if (seDict != null)
        {
            seDict.Remove(seName);
        }
    }

    //BGM系の破棄メソッド
    /// <summary>
    /// BGMのクリップをクリアする
    /// </summary>
    public	void ClearBGM()
    {
        // Clears both the dictionary and the inspector list, so every BGM name then fails lookup
        // until clips are added again with AddBGMClip.
        if (bgmDict != null)
        {
            bgmDict.Clear();
        }
        if (BGMList != null)
        {
            BGMList.Clear();
        }
    }

    /// <summary>
    /// SEのクリップをクリアする
    /// </summary>
    public	void ClearSE()
    {
        if (seDict != null)
        {
            seDict.Clear();
        }
        if (SEList != null)
        {
            SEList.Clear();
        }
    }

    /// <summary>
    /// DefsSoundで設定したオーディオファイルを再生します。
    /// </summary>
    /// <param name="targetSE">再生するSEファイルの名前</param>
    /// <param name="volume">音量</param>
    /// <param name="Loop">Loop再生の可否</param>
    public void PlaySE(DefsSound.SE targetSE, float volume, bool Loop)
    {
        InternalPlaySE(targetSE, volume, Loop);
    }

    /// <summary>
    /// DefsSoundで設定したオーディオファイルを再生します。
    /// </summary>
    public void PlaySE(DefsSound.SE targetSE)
    {
        InternalPlaySE(targetSE, 1.0f, false);
    }

    /// <summary>
    /// DefsSoundで設定したオーディオファイルを再生します。
    /// </summary>
    public void InternalPlaySE(DefsSound.SE targetSE, float volume, bool Loop)
    {
        string seName = string.Empty;
        // Gauge and Count share the clip name count; any value without a case falls back to
        // select.
        switch (targetSE)
        {
            case DefsSound.SE.Button:
                seName = "select";
                break;
            case DefsSound.SE.Back:
                seName = "back";
                break;
            case DefsSound.SE.Gauge:
                seName = "count";
                break;
            case DefsSound.SE.Count:
                seName = "count";
                break;
            case DefsSound.SE.Drop:
                seName = "drop";
                break;
            case DefsSound.SE.GachaGetNORMAL:
                seName = "gachan";
                break;
            case DefsSound.SE.GachaGetRARE:
                seName = "gachar";
                break;
            case DefsSound.SE.GachaGetSR:
                seName = "gachasr";
                break;
            case DefsSound.SE.PlayerLvUp:
                seName = "plvup";
                break;
            case DefsSound.SE.Scroll:
                seName = "scroll";
                break;
            case DefsSound.SE.Sell:
                seName = "sell";
                break;
            case DefsSound.SE.Star:
                seName = "star";
                break;
            case DefsSound.SE.QuestStart:
                seName = "start";
                break;
            case DefsSound.SE.UnitLvUp:
                seName = "ulvup";
                break;
            case DefsSound.SE.FirstClear:
                seName = "first_clear";
                break;
            case DefsSound.SE.TrailEffect:
                seName = "effect";
                break;
            case DefsSound.SE.Smoke:
                seName = "bowan";
                break;
            case DefsSound.SE.MagicSquare:
                seName = "magic_square";
                break;
            default:
                seName = "select";
                break;
        }

        // Goes through the string overload, so the SE setting check and the unknown-name exception
        // apply here too.
        PlaySE(seName, volume, Loop);
    }
}
