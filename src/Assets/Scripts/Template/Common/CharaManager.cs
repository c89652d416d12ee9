/*
 * Shows one character animation object as a child of this component. ChangeCharaStand destroys any
 * current instance, maps the enum value to a resource path, creates the new object through
 * MyMethod under this transform, and caches its Animation component. ChangeCharaStandinPlaying
 * turns an index into one of the Nolmal_1 to Nolmal_4 types and then calls ChangeCharaStand.
 * goCharaAnimation and Am hold the current instance and are shared by these methods and OnDestroy.
 */
using UnityEngine;
using MyLibrary;

/// <summary>
/// Cahr のAnimationManager
/// </summary>
public class CharaManager : CharaDeclaration
{
    /// <summary>
    /// デバッグ用キャラタイプ
    /// </summary>
    [SerializeField()]
    private EnumCharaType DebugCType;

    /// <summary>
    /// デバッグ用の再生切替 
    /// </summary>
    [SerializeField()]
    public bool AnimeDebugFlg = false;

    /// <summary>
    /// Animation of the current instance, stopped before that instance is destroyed and replaced.
    /// </summary>
    private Animation Am;

    private GameObject goCharaAnimation = null;

    private string AnimationName = string.Empty;

    //--------------------------------------------------------------
    private static CharaManager myInstance;
    /// <summary>
    /// Singltonによるインスタンス化
    /// </summary>
    public static CharaManager Instance
    {
        get
        {
            // インスタンス化されていない場合、検索してインスタンスを格納する
            if (myInstance == null)
            {
                // Unity's overloaded null check treats a destroyed manager as null, so the scene
                // is searched again after the cached one is destroyed.
                myInstance = FindObjectOfType(typeof(CharaManager)) as CharaManager;
            }

            return myInstance;
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    void OnDestroy()
    {
        if (null != goCharaAnimation)
        {
            // The spawned object is destroyed along with this manager.
            Destroy(goCharaAnimation);
            goCharaAnimation = null;
        }
    }

    //Animationを停止する
    public void StopAnimation()
    {
    }

    /// <summary>
    /// 立ち絵登場変更処理
    /// </summary>
    /// <param name="Index">再生する立ち絵番号（0はランダム）</param>
    public void ChangeCharaStandinPlaying(int Index = 0)
    {
        int iMax = 4;
		
		int iResult = 0;
        if (0 == Index)
        {
            // Integer Random.Range excludes its upper bound, so with iMax = 4 the call Range(1, 5)
            // yields 1, 2, 3 or 4.
            iResult = UnityEngine.Random.Range(1, iMax + 1);
        }
        else
        {
            iResult = Index;
        }

        // Values from 5 to 7, and any value without a case, leave the current character unchanged.
        switch (iResult)
        {
            case 1:
                ChangeCharaStand(EnumCharaType.Nolmal_1);
                break;
            case 2:
                ChangeCharaStand(EnumCharaType.Nolmal_2);
                break;
            case 3:
                ChangeCharaStand(EnumCharaType.Nolmal_3);
                break;
            case 4:
                ChangeCharaStand(EnumCharaType.Nolmal_4);
                break;
            case 5:
                return;
            case 6:
                return;
            case 7:
                break;
        }
    }

    public void ChangeCharaStand(EnumCharaType CharaType)
    {
        string strAnimationName = string.Empty;

        if (Application.isPlaying)
        {
            if (null != goCharaAnimation)
            {
                Am.Stop();
                Destroy(goCharaAnimation);
                goCharaAnimation = null;
            }
        }
        else
        {
            // Outside play mode the method returns before it resets, destroys or creates anything.
            return;
        }

		// Reached only in play mode, after the previous instance is gone and before the new one is
		// created.
		ResetObjectView();

        //アニメーション振り分けとアニメーション再生
        switch (CharaType)
        {
            case EnumCharaType.Type_A:
                strAnimationName = "Chara/MainAnimation_Results_1";
                break;
            case EnumCharaType.Type_B:
                strAnimationName = "Chara/MainAnimation_Results_2";
                break;
            case EnumCharaType.Type_C:
                strAnimationName = "Chara/MainAnimation_Results_3";
                break;
            case EnumCharaType.Type_D:
                strAnimationName = "Chara/MainAnimation_Results_4";
                break;
            case EnumCharaType.Type_E:
                strAnimationName = "Chara/MainAnimation_Results_5";
                break;
            case EnumCharaType.Type_F:
                strAnimationName = "Chara/MainAnimation_Results_6";
                break;

            case EnumCharaType.TopScene:
                strAnimationName = "Chara/MainAnimation_TopScene";
                break;

            case EnumCharaType.Nolmal_1:
                strAnimationName = "Chara/MainAnimation_Nolmal_1";
                break;
            case EnumCharaType.Nolmal_2:
                strAnimationName = "Chara/MainAnimation_Nolmal_2";
                break;
            case EnumCharaType.Nolmal_3:
                strAnimationName = "Chara/MainAnimation_Nolmal_3";
                break;
            case EnumCharaType.Nolmal_4:
                strAnimationName = "Chara/MainAnimation_Nolmal_4";
                break;
		case EnumCharaType.Nolmal_5:
			strAnimationName = "Chara/MainAnimation_Nolmal_5";
			break;
        }

        if (Application.isPlaying)
        {
            if (string.Empty != strAnimationName)
            {
                // The returned object becomes the current instance that later calls and OnDestroy
                // remove.
                goCharaAnimation = MyMethod._ObjectInstanceStartRetrun(strAnimationName, this.transform);
            }

            if (null != goCharaAnimation)
            {
                // If no object was created, Am keeps its old reference to the destroyed instance's
                // component.
                Am = goCharaAnimation.GetComponent<Animation>();
            }

            // Asks Unity to release loaded assets that nothing references any more, such as ones
            // only the destroyed instance used.
            Resources.UnloadUnusedAssets();
        }
    }

}
