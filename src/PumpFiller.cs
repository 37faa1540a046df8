/*
 * Turns the body about its local Y axis from a ControlFreak2 input axis, keeping it between
 * minBody and maxBody, and runs a filling sequence started by a button. StartFilling hides the
 * button and turns part6, then part5, over 5 seconds each. It then shows the filling particles,
 * and 2 seconds later enables the collection detector's box collider. MissionDone counts calls and
 * asks the GameManager to complete the level from the third call on.
 */
using UnityEngine;
using DG.Tweening;



public class PumpFiller : MonoBehaviour {
    public GameObject basePart;
    public GameObject part6;
    public GameObject part5;
    public GameObject part4;
    public GameObject part3;
    public GameObject part2;

    public GameObject fillingParticles;

    public string cF2BodyString;
    public Transform body;
    public float minBody;
    public float maxBody;
    int StateBody;

    float angle;

    public GameObject collectionDetector;

    private void Start()
    {
        
    }

    private void Update()
    {
        // The cast truncates the axis, so only full deflection reaches a case; 0.7 becomes 0 and
        // nothing turns. The switch negates the value, so an axis of -1 turns the body toward
        // maxBody.
        StateBody = (int)ControlFreak2.CF2Input.GetAxis(cF2BodyString);
        switch (-StateBody)
        {
            // Body
            case 1:
                angle = body.transform.localEulerAngles.y;
                // Euler angles come back in the range 0 to 360, so values above 180 are made
                // negative before they are compared with the signed limits; 350 becomes -10.
                angle = angle > 180 ? angle - 360 : angle;
                if (angle < maxBody)
                {
                    body.localEulerAngles += new Vector3(0, 0.4f, 0);
                }
                break;

            // Body
            case -1:
                angle = body.transform.localEulerAngles.y;
                angle = angle > 180 ? angle - 360 : angle;
                if (angle > minBody)
                {
                    body.localEulerAngles -= new Vector3(0, 0.4f, 0);
                }
                break;

        }

        switch (-StateBody)
        {
            // Body
            case 1:
                angle = body.transform.localEulerAngles.y;
                angle = angle > 180 ? angle - 360 : angle;
                if (angle < maxBody)
                {
                    body.localEulerAngles += new Vector3(0, 0.4f, 0);
                }
                break;

            // Body
            case -1:
                angle = body.transform.localEulerAngles.y;
                angle = angle > 180 ? angle - 360 : angle;
                if (angle > minBody)
                {
                    body.localEulerAngles -= new Vector3(0, 0.4f, 0);
                }
                break;

        }
    }



    public void StartFilling(GameObject button)
    {
        button.SetActive(false);
        part6.transform.DOLocalRotate(new Vector3(0, 0, -54f), 5).OnComplete(() =>
        {
            part5.transform.DOLocalRotate(new Vector3(0, 0, -122.281f), 5).OnComplete(() =>
            {
                print("Start Now");
                fillingParticles.SetActive(true);

                Invoke("CommingUp", 2);

            });
        });

    }

    void CommingUp()
    {
        collectionDetector.GetComponent<BoxCollider>().enabled = true;
    }

    int count;
 public   void MissionDone()
    {
        count++;
        if (count >= 3)
        {
            FindObjectOfType<GameManager>().LevelComplete();
        }
    }

}
