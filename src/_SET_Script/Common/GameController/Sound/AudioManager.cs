/*
 * _SetData( (選択するファイル名), 
        (「エフェクト」、もしくは「BGM」でタイプ分け、どちらにも属さない場合は「NoType」を記入。このタイプごとにまとめて操作できる、例えばゲーム中、エフェクトのみを止めることも可能),        
        (Trueをするとほかのエフェクト、BGMの影響なく操作できる),     
        (そのオーディオのボリューム調整・デフォルトは「1」),    
        (「True」でループ・falseでループしない。デフォルトは「True」)        
       );
 * 
 * _Play( (選択するファイル名) );            //選択したSEを「再生」する
 * _Stop( (1～SEを止める・全てのSEを止めたい場合は記入しなくていい) );      //選択したSEを「停止」する
 * _Stop( (ゲーム中、エフェクトのみを止めたい場合は(enumSoundType.エフェクト)を代入してください)               //(TypeDataを引数とし、同一のタイプを一斉に停止できる・タイプの設定はSetDataで行っています。引数は記入しなくていいと全てのSE) 
 *        ,(その「Stop」の対象外であるrには「BatchControl」。つまり「一斉に操作できない」ように記入する) );
 * _Stop( ( (enumSoundType.エフェクト) or (enumSoundType.BGM) ), (true 全て強制的に停止) );
 * _StopEffect((選択するファイル名)     //フェードアウトして停止する
 *            ,float Time止める時間);
 * 
 * _Destroy     //完全に再生・停止させ、使用したメモリを開放する。もう一度再生するにはこの前にsetDataしなければならない
 * 
 * _ReturnSoundLength( 戻り値: AudioClipの再生時間 ) 
 * 
 * 注意：必ずstatic class の GC.C_AudioManagerを使用してください。
 * 音源は、Resources/Audio/Game/Game の隠フォルダに入れてください
 */

using UnityEngine;
using System.Collections;

/// <summary>
/// Holds up to ten named sound slots, each with its own AudioSource added to this GameObject. A
/// sound must be loaded with _SetData before _Play, _Stop or _StopEffect can find it by name, and
/// _Destroy frees the slot again. At most one slot fades out at a time, tracked by IE_Coroutine and
/// its slot index.
/// </summary>
public class AudioManager : MonoBehaviour {

    /*--------------------------------------------------
     *
     * SoundClass
     */
    class SoundClass
    {
        //再生したいSEのName
        public enumSoundType enSoundType;
        /// <summary>
        /// Name used for lookup and as the resource path under Audio/. Null marks a freed slot.
        /// </summary>
        public string SoundName;

        /// <summary>
        /// A null AudioSource marks the slot as free for _SetData.
        /// </summary>
        public AudioSource ASource;
        /// <summary>
        /// When true, the slot is skipped by type-wide and all-slot stop or destroy calls unless
        /// they pass the forced flag. Calls by name still reach it.
        /// </summary>
        public bool NotBatchControl;
    }

    /*
     * 設定
     */
    private const int MAX_SOUND = 10;//出力できる最大音源数

    /*
     * 宣言
     */
    private SoundClass[] C_SoundClass = new SoundClass[MAX_SOUND];    //音源クラスを作成

    //コルーチンコントロール
    private IEnumerator IE_Coroutine;
    /// <summary>
    /// Index of the slot being faded, or MAX_SOUND when no fade is active. Checks against MAX_SOUND
    /// keep this sentinel from indexing the array.
    /// </summary>
    private int st_IECoroutineControlINDEX = MAX_SOUND;
    /// <summary>
    /// Volume the faded slot had when the fade began, put back if the fade is cancelled.
    /// </summary>
    private float fIECoroutineVolume;   //フェード前の音量



    //=================================================================================
    //
    // 
    //
    //=================================================================================
    void Awake()
    {
        AwakeAudioManager();
    }
    public void AwakeAudioManager()
    {
            //GCクラスにデータ転送
        if (GC.C_AudioManager == null)
        {
            // Only the instance that registers itself gets its slots created. The slot array of
            // any later instance stays filled with nulls.
            GC.C_AudioManager = this;
            for (int i = 0; i < MAX_SOUND; i++)
            {
                C_SoundClass[i] = new SoundClass();
            }
        }
    }

    /*
     * 終了前処理
     */
    void OnApplicationQuit()
    {
        // Forced, so slots excluded from batch control are freed too.
        _Destroy(true);
        //音源クラスを削除
        for (int i = 0; i < MAX_SOUND; i++)
        {
            C_SoundClass[i] = null;
        }
    }

    //=================================================================================
    //
    // Global Method  GCのインスタンスのAudioManagerから呼ばれるメソッド郡
    //
    //=================================================================================
    /*
     * 全SoundClass_Stop
     */
    public void _ALLSoundStop()
    {
        _Stop(true);
    }

    /*
     * 全SoundClass_Destoroy
     */
    public void _ALLSoundDestroy()
    {
        _Destroy(true);
    }

    /*
     * SetData
     */
    public void _SetData(string SoundName,
                            enumSoundType enumSelectSoundType = enumSoundType.NoType,
                            bool BatchControl = false,
                            float AuVolume = 1.0f,
                            bool LoopFlg = true)
    {
        SetSoundData(SoundName,
                        enumSelectSoundType,
                        BatchControl,
                        AuVolume,
                        LoopFlg);
    }

    /*
     * _Play
     */
    public void _Play(string SoundName)
    {
        PlaySound(SoundName);
    }

    /*
     * _Stop
     */
    public void _Stop(params string[] SoundName)
    {
        StopSound(SoundName,
                    enumSoundType.NoType,
                    false);
    }

    /*
     * _Stop
     */
    public void _Stop(enumSoundType enumSelectSoundType,
                        bool ForcedProcessFlg = false)
    {
        // The empty name array makes StopSound skip its by-name branch and select by type.
        StopSound(new string[0],
                    enumSelectSoundType,
                    ForcedProcessFlg);
    }

    /*
     * _Stop all
     */
    public void _Stop(bool ForcedProcessFlg = false)
    {
        StopSound(new string[0],
                    enumSoundType.NoType,
                    ForcedProcessFlg);
    }

    /*
     * _Stop effect
     */
    public void _StopEffect(string SoundName, float StopTime)
    {
            StopSoundEffect(SoundName,
                            StopTime);
    }

    /*
     * _Destroy
     */
    public void _Destroy(params string[] SoundName)
    {
            DestroySound(SoundName, 
                            enumSoundType.NoType,
                            false);
    }

    /*
     * _Destroy
     */
    public void _Destroy(enumSoundType enumSelectSoundType,
                            bool ForcedProcessFlg = false)
    {
        DestroySound(new string[0],
                        enumSelectSoundType,
                        ForcedProcessFlg);
    }

    /*
     * _Destroy all
     */
    public void _Destroy(bool ForcedProcessFlg = false)
    {
        DestroySound(new string[0],
                        enumSoundType.NoType,
                        ForcedProcessFlg);
    }

    /*
     * _ReturnReturnSoundLength
     * 秒数を返す
     */
    public float _ReturnSoundLength(string SoundName)
    {
        return ReturnSoundLength(SoundName);          
    }

    //=================================================================================
    //
    // Local Partial
    //
    //=================================================================================
    /*
     * Clip設定
     */
    private AudioClip AudioClipLoadRetrun(string SoundName)
    {
        // The clip is looked up under the Audio folder of Resources. A missing asset leaves the
        // clip null, and play, by-name stop and length lookups then skip the slot.
        string TempSoundDirectory = "Audio/" + SoundName;

        return Resources.Load(TempSoundDirectory) as AudioClip;
    }
    /*
     * セットデータ
     */
    private void SetSoundData(string SoundName,
                                enumSoundType enumSelectSoundType,
                                bool BatchControl,
                                float AuVolume,
                                bool LoopFlg)
    {        
        //同一の音源を開放してない状態で２つ以上生成しようとするエラー
        for (int i = 0; i < MAX_SOUND; i++)
        {
            // A name already held by a slot makes the call a no-op. A second _SetData therefore
            // cannot change the volume, loop or type of a loaded sound until that sound is
            // destroyed.
            if (SoundName == C_SoundClass[i].SoundName)
            {
                return;
            }
        }

        for (int i = 0; i < MAX_SOUND; i++)
        {
            // The first free slot is used. When all ten are taken, the sound is silently not
            // loaded.
            if (null == C_SoundClass[i].ASource)
            {
                C_SoundClass[i].SoundName = SoundName;
                // The BatchControl argument is stored as NotBatchControl, so true excludes the
                // sound from batch operations.
                C_SoundClass[i].NotBatchControl = BatchControl;
                C_SoundClass[i].enSoundType = enumSelectSoundType;
                C_SoundClass[i].ASource = gameObject.AddComponent<AudioSource>();
                C_SoundClass[i].ASource.Stop();
                C_SoundClass[i].ASource.clip = AudioClipLoadRetrun(SoundName);
                C_SoundClass[i].ASource.volume = AuVolume;
                C_SoundClass[i].ASource.loop = LoopFlg;
                return;
            }
        }
    }    

    /*
     * 
     * 再生
     */
    private void PlaySound(string SoundName)
    {
        for (int i = 0; i < MAX_SOUND; i++)
        {
            // 再生
            if (SoundName == C_SoundClass[i].SoundName
                && null != C_SoundClass[i].ASource.clip)
            {
                // Replaying a sound that is fading out cancels the fade first, which restores its
                // volume before it restarts from the beginning.
                if (i == st_IECoroutineControlINDEX)
                {
                    StopIE_Coroutine();
                }
                C_SoundClass[i].ASource.Stop();
                C_SoundClass[i].ASource.Play();
                return;
            }
        }
    }

    /*
     * サウンドレングス
     * 秒数を返す
     */
    private float ReturnSoundLength(string SoundName)
    {
        // An empty name, or a name with no loaded clip, yields 0 seconds.
        if (0 != SoundName.Length)
        {
            for (int i = 0; i < MAX_SOUND; i++)
            {
                if (null != C_SoundClass[i].ASource
                    && null != C_SoundClass[i].ASource.clip
                    && SoundName == C_SoundClass[i].SoundName)
                {
                    return C_SoundClass[i].ASource.clip.length;
                }
            }
        }
        return 0f;
    }

    /*
     * ストップ
     */
    private void StopSound(string[] SoundName, 
                            enumSoundType enumSelectSoundType =
                                enumSoundType.NoType,
                            bool ForcedProcessFlg = false)
    {
        // Calls by name stop matching slots whether or not they are playing, and they ignore
        // NotBatchControl.
        if(0 != SoundName.Length)   //クラス名を使用
        {
            for (int i = 0; i < SoundName.Length; i++)
            {
                for (int j = 0; j < MAX_SOUND; j++)
                {
                    // ストップ
                    if (    null != C_SoundClass[j].ASource
                        &&  null != C_SoundClass[j].ASource.clip
                        &&  SoundName[i] == C_SoundClass[j].SoundName
                        )
                    {
                        if (j == st_IECoroutineControlINDEX)
                        {
                            StopIE_Coroutine();
                        }
                        
                        C_SoundClass[j].ASource.Stop();                        
                    }
                }
            }
            return;
        }

        if (enumSoundType.NoType != enumSelectSoundType)    //タイプのみ使用
        {
            // The fade is cancelled only when its slot would be affected by this type-wide stop.
            if (MAX_SOUND > st_IECoroutineControlINDEX
                && enumSelectSoundType == C_SoundClass[st_IECoroutineControlINDEX].enSoundType
                && (ForcedProcessFlg || false == C_SoundClass[st_IECoroutineControlINDEX].NotBatchControl))
            {
                StopIE_Coroutine();
            }
            for (int i = 0; i < MAX_SOUND; i++)
            {
                //一致するタイプ
                //再生中のみストップ
                //ただしfalseは強制処理を行う
                if (null != C_SoundClass[i].ASource
                    && enumSelectSoundType == C_SoundClass[i].enSoundType 
                    && C_SoundClass[i].ASource.isPlaying
                    && (ForcedProcessFlg || false == C_SoundClass[i].NotBatchControl))
                {
                    C_SoundClass[i].ASource.Stop();
                }
            }
            return;
        }

        //全てSE停止
        {
            // Any running fade is cancelled here, restoring that slot's volume.
            StopIE_Coroutine();
            for (int i = 0; i < MAX_SOUND; i++)
            {
                //再生中のみストップ
                if (null != C_SoundClass[i].ASource
                    && C_SoundClass[i].ASource.isPlaying)
                {
                    //ただしfalseは強制処理を行う
                    if (ForcedProcessFlg ||
                        false == C_SoundClass[i].NotBatchControl)
                    {
                        C_SoundClass[i].ASource.Stop();
                    }
                }
            }
            return;
        }
    }

    /*
     * サウンドストップ
     */
    private void StopSoundEffect(string SoundName,
                                            float StopTime)
    {
        for (int i = 0; i < MAX_SOUND; i++)
        {
            if (null != C_SoundClass[i].ASource
                && null != C_SoundClass[i].ASource.clip
                && SoundName == C_SoundClass[i].SoundName
                && C_SoundClass[i].ASource.isPlaying)
            {
                //waitフェードスレッド使用確認 別の音がフェード中ならその音は止める
                if (MAX_SOUND > st_IECoroutineControlINDEX && i != st_IECoroutineControlINDEX)
                {
                    C_SoundClass[st_IECoroutineControlINDEX].ASource.Stop();
                }
                StopIE_Coroutine();
                // The volume is read after the previous fade has been cancelled, so it is the
                // level to restore if this new fade is cancelled in turn.
                fIECoroutineVolume = C_SoundClass[i].ASource.volume;
                //代入 上のStopIE_Coroutine();メソッドでNullにするからここで代入
                IE_Coroutine =
                    IE_StopSoundEffect(i, StopTime);
                //コルーチン実行番号
                st_IECoroutineControlINDEX = i;
                StartCoroutine(IE_Coroutine);
                // Only the first matching slot that is playing is faded. A matching sound that is
                // not playing is ignored.
                break;
            }
        }
    }

    // 待ち時間スレッド停止処理
    private void StopIE_Coroutine()
    {
        if (null != IE_Coroutine)
        {
            StopCoroutine(IE_Coroutine);
            // A running fade leaves the volume partly lowered, so the saved level is put back
            // before the slot is released.
            C_SoundClass[st_IECoroutineControlINDEX].ASource.volume = fIECoroutineVolume;   //音量を戻す
            IE_Coroutine = null;
            // After a fade finishes on its own, IE_Coroutine and the index still name that slot
            // until this method runs. A later play, stop or destroy of that slot still passes
            // through here.
            st_IECoroutineControlINDEX = MAX_SOUND;
        }
    }

    /*
     *サウンドスローストップ
     * 指定した時間1からだんだんと音を下げていって音を消しとめる
     */
    private IEnumerator IE_StopSoundEffect(int Index , float StopTime)
    {
        // The volume falls linearly from its starting level to 0 over StopTime seconds. With
        // StopTime 2 and volume 0.8, after 0.5 seconds fStopTime is 1.5 and the volume is 1.5 *
        // 0.8 / 2 = 0.6.
        float fStopTime = StopTime;
        float fVol = C_SoundClass[Index].ASource.volume;

        while (true)
        {
            fStopTime -= Time.deltaTime;

            //0を切ったらループ終了
            if (0 >= fStopTime)
            {
                // The zero check runs before the division, so a StopTime of 0 or less ends the
                // fade on the first frame without dividing by zero.
                fStopTime = 0;
                C_SoundClass[Index].ASource.volume = fStopTime;

                // One frame passes at volume 0 before the sound is stopped.
                yield return 0;
                break;
            }
            //Timeで引いていき 元々の時間で割った値をボリュームにかけるとそれに応じて
            //一気に下げずに下げることができる
            C_SoundClass[Index].ASource.volume = 
                (fStopTime * fVol) / StopTime;

            yield return 0;
        }
        C_SoundClass[Index].ASource.Stop();
        // The original volume is restored once the sound has stopped, so the next _Play is heard
        // at its set level.
        C_SoundClass[Index].ASource.volume = fVol;
    }

    /*
     * サウンド削除
     */
    private void DestroySound(string[] SoundName,
                                            enumSoundType enumSelectSoundType =
                                                enumSoundType.NoType,
                                            bool ForcedProcessFlg = false)
    {
        // Same three selection modes as StopSound, but each matching slot is freed rather than
        // stopped. Here the type mode requires a loaded clip while the destroy-all mode does not.
        if (0 != SoundName.Length)   //クラス名を使用
        {
            for (int i = 0; i < SoundName.Length; i++)
            {
                for (int j = 0; j < MAX_SOUND; j++)
                {
                    // 消去セット
                    if (null != C_SoundClass[j].ASource
                        && null != C_SoundClass[j].ASource.clip
                        && SoundName[i] == C_SoundClass[j].SoundName
                        )
                    {
                        if (j == st_IECoroutineControlINDEX)
                        {
                            StopIE_Coroutine();
                        }

                        RefreshAudioSource(j);
                    }
                }
            }
        }
        else if (enumSoundType.NoType != enumSelectSoundType)    //タイプのみ使用
        {
            // As in StopSound, the fade is cancelled only when this type-wide destroy would reach
            // its slot.
            if (MAX_SOUND > st_IECoroutineControlINDEX
                && enumSelectSoundType == C_SoundClass[st_IECoroutineControlINDEX].enSoundType
                && (ForcedProcessFlg || false == C_SoundClass[st_IECoroutineControlINDEX].NotBatchControl))
            {
                StopIE_Coroutine();
            }
            for (int i = 0; i < MAX_SOUND; i++)
            {
                //一致するタイプ
                //ただしfalseは強制処理を行う
                if (null != C_SoundClass[i].ASource &&
                    null != C_SoundClass[i].ASource.clip &&
                    enumSelectSoundType == C_SoundClass[i].enSoundType &&
                    (ForcedProcessFlg || false == C_SoundClass[i].NotBatchControl))
                {
                    RefreshAudioSource(i);
                }
            }
        }
        //全てSE停止
        else
        {
            StopIE_Coroutine();
            for (int i = 0; i < MAX_SOUND; i++)
            {
                if (null != C_SoundClass[i].ASource)
                {
                    //ただしfalseは強制処理を行う
                    if (ForcedProcessFlg
                        || false == C_SoundClass[i].NotBatchControl)
                    {
                        RefreshAudioSource(i);
                    }
                }
            }
        }

        // Runs after every destroy so that clips no longer referenced by any slot can be released
        // from memory.
        Resources.UnloadUnusedAssets();
    }

    //上記「DestroySound」から呼ばれる
    //再初期化
    private void RefreshAudioSource(int Index)
    {
        if (Index < C_SoundClass.Length)
        {
            C_SoundClass[Index].ASource.Stop();
            // Clearing the name lets the duplicate check in SetSoundData accept this sound again,
            // and the null AudioSource set below marks the slot free. NotBatchControl is left as
            // is because _SetData overwrites it.
            C_SoundClass[Index].SoundName = null;
            C_SoundClass[Index].enSoundType = enumSoundType.NoType;
            // Unity destroys the component at the end of the frame, so clearing its clip on the
            // next line still reaches the live object.
            Destroy(C_SoundClass[Index].ASource);
            C_SoundClass[Index].ASource.clip = null;
            Destroy(C_SoundClass[Index].ASource);
            C_SoundClass[Index].ASource = null;
        }
    }

    
}
