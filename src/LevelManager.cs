/*
 * Activates one level object at startup: the saved level, or testLevelNum (also saved) when
 * testLevel is set. Numbers are 1-based, so level 1 enables Levels[0].
 */
using UnityEngine;

public class LevelManager : MonoBehaviour {

    public GameObject[] Levels;
    private int curLevel;
    [Header("Only for Testing Levels")]
    public bool testLevel;
    public int testLevelNum = 1;
	// Use this for initialization
	void Start () {
        if (testLevel==true)
        {
            curLevel = testLevelNum;
            Preferences.Instance.Level = testLevelNum;
        }
        else
        {
            curLevel = Preferences.Instance.Level;
        }

        Levels[curLevel-1].SetActive(true);
        Debug.Log("level " + Preferences.Instance.Level);
	}
}
