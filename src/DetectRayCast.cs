/*
 * Lets the object's DOTweenAnimation be played or paused by message, and rewinds it every frame
 * while CrossHairRay.rewindAnim is set.
 */
using DG.Tweening;
using UnityEngine;

public class DetectRayCast : MonoBehaviour
{
    public void StartAnim()
    {
        gameObject.GetComponent<DOTweenAnimation>().DOPlay();
    }

    public void StopAnim()
    {
        gameObject.GetComponent<DOTweenAnimation>().DOPause();
    }

    void Update()
    {
        if (CrossHairRay.rewindAnim == true)
        {
            gameObject.GetComponent<DOTweenAnimation>().DORewind();
        }
    }
}
