/*
 * Declares the character picture types as an enum nested in a MonoBehaviour whose other methods
 * have empty bodies.
 */
using UnityEngine;

public class CharaDeclaration : MonoBehaviour
{
    // 立ち絵のタイプ
    public enum EnumCharaType
    {
        /// <summary>
        /// Values count up from zero in order: Type_F is 5, TopScene is 6 and Nolmal_1 is 7, so
        /// inserting a member shifts every later value.
        /// </summary>
        Type_A, Type_B, Type_C, Type_D, Type_E, Type_F,
        TopScene,
        Nolmal_1, Nolmal_2, Nolmal_3, Nolmal_4, Nolmal_5,
    }

    //=================================================================
    //=================================================================

    void OnDestroy()
    {
    }

    /*-------------------------------------------------
     *  
     *  CloseStartMethod
     */
    protected void ResetObjectView()
    {
    }
    //=================================================================
    //=================================================================
}
