/*
 * Gathers the children of the current material root, detaches them, and tweens each onto the
 * matching placing position of the group with the same index. OnPlacingPosition collects the
 * children into childList and schedules StartPlacing 0.2 seconds later. StartPlacing hides the
 * root and the group's first placing position, then moves, rotates and scales each child over 2
 * seconds. It then advances repeat, so each call handles the next group in order. After the last
 * group, level completion is reported 7 seconds later.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class PlacingObjects : MonoBehaviour {

    public GameObject[] materials;
    public int numToPick;
    int pickedObjs;

    public parent[] group;
    public List<GameObject> childList = new List<GameObject>();

    public int counter;
    public int repeat;
    int sequence;
    bool once;
    public float animationSpeed = 1f;
    bool objPlacing;

    private void Start()
    {
        // The child count of the first group's root; OnPlacingPosition reads it again for each group.
        counter = materials[repeat].transform.childCount;
    }

    public void OnPlacingPosition()
    {
        counter = materials[repeat].transform.childCount;
        materials[repeat].transform.parent = null;
        print("Placing Pos Calling");
        once = false;
        childList.Clear();
        for (int i = 0; i < counter; i++)
        {
            print("Child List");
            // Child 0 is taken every time because detaching it shifts the next child into index 0.
            // With three children, they are added in their original order.
            childList.Add(materials[repeat].transform.GetChild(0).gameObject);
            materials[repeat].transform.GetChild(0).transform.parent = null;
        }
        if (!once)
        {
            once = true;
            Invoke("StartPlacing", 0.2f);
        }

    }



    float delay;
    void StartPlacing()
    {
        materials[repeat].SetActive(false);
        group[repeat].PlacingPos[0].SetActive(false);

        // The loop is bounded by the placing positions, so childList must hold at least that many
        // children.
        for (int i = 0; i < group[repeat].PlacingPos.Length; i++)
        {
            childList[i].transform.DOMove(group[repeat].PlacingPos[i].transform.position, 2f).SetDelay(delay);
            // Each move starts 0.01 seconds after the previous one, which staggers the arrivals.
            delay += 0.01f;
            childList[i].transform.DORotate(group[repeat].PlacingPos[i].transform.localEulerAngles, 2f);
            childList[i].transform.DOScale(group[repeat].PlacingPos[i].transform.localScale, 2f);

        }

        repeat++;

        if (repeat >= materials.Length)
        {
           Invoke("GamePlay", 7f);
            return;
        }
    }

    void GamePlay()
    {
        GameManager.instance.LevelComplete();
    }

    [System.Serializable]
    public struct parent
    {
        public GameObject[] PlacingPos;
    } 

}
