/*
 * Logs an error at Awake when no chapter pop-up prefab is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChapterContainerController : MonoBehaviour {

    public GameObject chapterPopUpPrefab;

    void Awake () {
		if(chapterPopUpPrefab  == null) {
            Log.Error("chapterPopUpPrefab reference is null!!");
        }
	}
}
