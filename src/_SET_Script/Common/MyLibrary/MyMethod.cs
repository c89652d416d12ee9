/*
 * Shared helpers. The three instantiate overloads build on one another: the path overload loads
 * with Resources.Load, and the scale-and-position overload builds on the parent-only one. There is
 * also a one-call alpha fade and a greatest common divisor.
 */
using UnityEngine;

namespace MyLibrary
{
    // 共通処理
    public static class MyMethod
    {
        // プレハブを親の下に生成して返す
        public static GameObject _ObjectInstanceStartRetrun(GameObject go_Obj, Transform C_Parent)
        {
            GameObject go_Temp = Object.Instantiate(go_Obj) as GameObject;
            // The parent is set before any scale or position, so the values the second overload
            // sets are local to C_Parent.
            go_Temp.transform.parent = C_Parent;
            return go_Temp;
        }

        // 親の下に生成して大きさと位置をセットする
        public static GameObject _ObjectInstanceStartRetrun(GameObject go_Obj, Transform C_Parent, Vector3 C_Scale, Vector3 C_Position)
        {
            GameObject go_Temp = _ObjectInstanceStartRetrun(go_Obj, C_Parent);
            go_Temp.transform.localScale = C_Scale;
            go_Temp.transform.localPosition = C_Position;
            return go_Temp;
        }

        // Resources のパスから生成する
        public static GameObject _ObjectInstanceStartRetrun(string st_Path, Transform C_Parent)
        {
            // The as cast gives null when the path holds no GameObject.
            return _ObjectInstanceStartRetrun(Resources.Load(st_Path) as GameObject, C_Parent);
        }

        public static void _ObjectInstanceStart(string st_Path, Transform C_Parent, Vector3 C_Scale, Vector3 C_Position)
        {
            _ObjectInstanceStartRetrun(Resources.Load(st_Path) as GameObject, C_Parent, C_Scale, C_Position);
        }

        // アルファのトゥイーン (終わるとオブジェクトの TweenAlpha の受け手に通知)
        public static void _setTweenAlpha(ref GameObject go_Obj, float fTime, float fFrom, float fTo)
        {
            // Begin takes its start value from the widget's current alpha. So from is overwritten
            // with fFrom afterwards, and the widget is set to fFrom so the fade starts there at
            // once.
            TweenAlpha C_Tween = TweenAlpha.Begin(go_Obj, fTime, fTo);
            C_Tween.from = fFrom;
            go_Obj.GetComponent<UIWidget>().alpha = fFrom;
        }

        // 最大公約数 (ユークリッドの互除法)
        public static int GreatestCommonDivisor(int iA, int iB)
        {
            while (0 != iB)
            {
                // For (12, 18), 12 % 18 = 12 gives (18, 12), then (12, 6), then (6, 0), returning
                // 6. When iB is 0, iA is returned as is. The sign follows %, so (4, -6) gives -2.
                int iTemp = iA % iB;
                iA = iB;
                iB = iTemp;
            }
            return iA;
        }
    }
}
