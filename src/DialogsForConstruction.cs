/*
 * Plays a timed dialog between two speech panels when the scene starts, then hands over to
 * TaskHandler.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class DialogsForConstruction : MonoBehaviour {

    public GameObject contractorL1_Dialog, builderL1_Dialog,skipBtn;
    bool skipMe;
	// Use this for initialization
	void Start () {
        StartCoroutine(DialogHandler()); 
    }

    /// <summary>
    /// Alternates the two panels, writing each line into the Text on the panel's first child. Five
    /// 3-second waits plus one 1-second wait mean TaskManager(2) is called 16 seconds after Start.
    /// </summary>
    IEnumerator DialogHandler()
    {
        yield return new WaitForSeconds(3f);
        contractorL1_Dialog.SetActive(true);
        contractorL1_Dialog.transform.GetChild(0).gameObject.GetComponent<Text>().text = "Daughter! Mum, We should plant flower in that empty space";
        yield return new WaitForSeconds(3f);
        contractorL1_Dialog.SetActive(false);
        builderL1_Dialog.SetActive(true);
        builderL1_Dialog.transform.GetChild(0).gameObject.GetComponent<Text>().text = "Yes! Flower makes our earth beautiful";
        yield return new WaitForSeconds(3f);
        builderL1_Dialog.SetActive(false);
        contractorL1_Dialog.SetActive(true);
        contractorL1_Dialog.transform.GetChild(0).gameObject.GetComponent<Text>().text = "We should grew different flowers to decorate our house to welcome flower season";
        yield return new WaitForSeconds(3f);
        contractorL1_Dialog.SetActive(false);
        builderL1_Dialog.SetActive(true);
        builderL1_Dialog.transform.GetChild(0).gameObject.GetComponent<Text>().text = "Ok Mum. We will plant flowers here";
        yield return new WaitForSeconds(3f);
        // Both panels are hidden before the last pause, whichever one was showing.
        contractorL1_Dialog.SetActive(false);
        builderL1_Dialog.SetActive(false);
        yield return new WaitForSeconds(1f);
        TaskHandler.instance.TaskManager(2);
    }







}
