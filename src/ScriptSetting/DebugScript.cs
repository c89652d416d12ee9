/*
 * Shows managed heap use in MB against total system memory on a UILabel every frame, from an
 * object that survives scene loads.
 */
using UnityEngine;

public class DebugScript : MonoBehaviour {
    UILabel Label;
    string str;
    public GameObject setobj;

	void Awake () {
		DontDestroyOnLoad (this);
        // setobj must carry a UILabel, or Label stays null and the per-frame update throws.
        Label = (UILabel)setobj.GetComponent("UILabel");
	}

	void Update () {
		MemoriCheck();
	}

	void MemoriCheck(){
		// Integer division by 1048576 turns bytes into whole megabytes.
		str = Profiler.usedHeapSize / 1048576 + " / " + SystemInfo.systemMemorySize + " MB";
        Label.text = str;
	}

}
