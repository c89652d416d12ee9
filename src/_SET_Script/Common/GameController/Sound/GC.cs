// 全スクリプトが使う共通のインスタンス
public static class GC
{
    public static AudioManager C_AudioManager; // AudioManager.Awake でセットされる
}

// 音源のタイプ (タイプごとにまとめて操作できる)
public enum enumSoundType
{
    NoType,
    BGM,
    SE,
}
