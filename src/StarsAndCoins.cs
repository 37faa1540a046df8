/*
 * Flies two UI icons to target objects with DOTween, then resets them. GoToDestination_1 or
 * GoToDestination_2 shows an icon and tweens it to its destination. When the tween completes, the
 * icon is hidden and shake-scaled, and after the shake it returns to the position captured in
 * Start. Start must therefore run before either flight. The most recently started instance is
 * exposed through the static instance field.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class StarsAndCoins : MonoBehaviour
{
    public static StarsAndCoins instance;

    public float                 time=0.5f;
    public GameObject            object_1;
    public GameObject            object_2;
    Vector3                      obj_1_IntPos;
    Vector3                      obj_2_IntPos;

    public GameObject            destination1;
    public GameObject            destination2;
    public int                   add;
    int                          radius = 100;
    Vector3[]                    path = new Vector3[2];
    Vector3                      zero = Vector3.zero,randomDirection;
    public GameManager           gm;

    // Use this for initialization
    void Start()
    {
        instance = this;

        if ( object_1!=null )
        {
            object_1.GetComponent<Image>().enabled = false;
            object_1.transform.localScale = Vector3.one;
            // The start position is saved so destroy_1 can put the icon back after each flight.
            // Hiding the Image means the icon shows only while it flies.
            obj_1_IntPos = object_1.GetComponent<RectTransform>().localPosition;
        }
        if ( object_2!=null )
        {
            object_2.GetComponent<Image>().enabled = false;
            object_2.transform.localScale = Vector3.one;
            obj_2_IntPos = object_2.GetComponent<RectTransform>().localPosition;
        }
        
    }

    public void GoToDestination_1()
    {
        object_1.GetComponent<Image>().enabled = true;
        // The duration is time plus 0.1 s, which is 0.6 s with the default 0.5. Ease.InCirc starts
        // slowly and speeds up toward the end.
        object_1.transform.DOMove( destination1.transform.position, 0.1f+time ).SetEase( Ease.InCirc ).OnComplete( Animation_1 );

    }
    public void GoToDestination_2()
    {
        object_2.GetComponent<Image>().enabled = true;
    
        object_2.transform.DOMove( destination2.transform.position, 0.1f + time ).SetEase( Ease.InCirc ).OnComplete( Animation_2 );

    }


    void Animation_1() 
    {
        object_1.GetComponent<Image>().enabled = false;
        // This shakes the scale for 0.3 s with strength 1, 10 vibrations and 90 randomness, then
        // hands off to destroy_1.
        object_1.transform.DOShakeScale( 0.3f,1,10,90 ).OnComplete( destroy_1 );
    }

    void Animation_2()
    {
        object_2.GetComponent<Image>().enabled = false;
        object_2.transform.DOShakeScale( 0.3f, 1, 10, 90 ).OnComplete(destroy_2);
    }

  void destroy_1()
    {
        if ( add > 0 )
        {
            switch ( name )
            {
                case "Star":
                    break;
                case "Coin":
                    break;
            }
        }

        destination1.transform.DOScale( Vector3.one, 0.1f );
        object_1.transform.localPosition = zero;
        object_1.GetComponent<Image>().enabled = false;
        // This last assignment sets the position that remains: the one saved in Start.
        object_1.transform.localPosition = obj_1_IntPos;
    }

    void destroy_2()
    {
        if ( add > 0 )
        {
            switch ( name )
            {
                case "Star":
                    break;
                case "Coin":
                    break;
            }
        }

        destination1.transform.DOScale( Vector3.one, 0.1f );
        object_2.GetComponent<Image>().enabled = false;
        // The position captured in Start is restored, so the next GoToDestination_2 starts from
        // the same spot.
        object_2.GetComponent<RectTransform>().localPosition = obj_2_IntPos;
    }






}
