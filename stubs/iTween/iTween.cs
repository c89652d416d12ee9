// iTween の代わり: このゲームはトゥイーンを始めないので、止めるものはない
using UnityEngine;

public class iTween : MonoBehaviour
{
    public static void Stop()
    {
    }
}
