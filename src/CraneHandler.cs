/*
 * Moves a crane each physics step from three input axes (turning the rotating part, sliding the
 * trolley, scaling the rope) and steps through a pick-and-place sequence. The shared index repeat
 * selects the current entry in materials and the matching entry in group. InatializePosAnim
 * readies that material and its first marker. When FixedUpdate sees the material come within
 * placingDistance of the marker, OnPlacingPosition detaches its children, and after delay
 * PlacingObjects tweens them onto the group's positions and advances repeat. Once repeat passes
 * the last material, GameManager.instance.LevelComplete runs three seconds later.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

public class CraneHandler : MonoBehaviour
{
	[Header("Crane Basic Controls")]
	public string rotationString;
	public string trollyMoveString;
	public string ropeString;
	public Transform rotatPart;
	public Transform scrollPart;
	public GameObject rope;
	public GameObject hook;
	public float minRotatePart;
	public float maxRotatePart;
	public float minScroll ;
	public float maxScroll ;
	public float maxRope;
	public float minRope;
	/// <summary>
	/// These and DownUpStat hold the int-cast axis value, so they are -1, 0 or 1; casting
	/// truncates, so 0.9 becomes 0 and only a full push moves the crane.
	/// </summary>
	public int StateRotatPart;
	public int StateScroll;
	public bool stopMove;
	float rotAngle,boomAngle,DownUpStat;

	public int numToPick;
    int pickedObjs;
    public GameObject objInstantiate;
    public Transform placingStartPos;

    #region Character Animations
    [Header("Character Animations")]
    public float placingDistance=2f;
	public float animationSpeed = 1f;
	float yAxis = 40f;

	bool once,objPlacing;
	/// <summary>
	/// Current rope y scale, kept between about 0.02 and 13 by FixedUpdate.
	/// </summary>
	public float yAxis1 = 0.02f;

	#endregion

	/// <summary>
	/// Index of the material being handled; it equals materials.Length once all are placed.
	/// </summary>
	public int repeat;
	int sequence;
    public GameObject[] materials;
    /// <summary>
    /// One entry per material: PlacingPos[0] is the target marker, and PlacingPos[i] is where child
    /// i ends up.
    /// </summary>
    public parent[] group;
	int counter;
    int placingCount;
    bool once_1,once_2;
    float delay = 0.2f;
    float distance;
    
    [System.Serializable]
    public struct parent
    {
        public GameObject[] PlacingPos;
    }
    void Start()
    {

        
        materials[0].SetActive(true);
		// Later materials keep their colliders off and tweens paused until InatializePosAnim
		// reaches them.
		for(int i=1;i<materials.Length;i++)
        {
            materials[i].GetComponent<BoxCollider>().enabled = false;
            materials[i].GetComponent<DOTweenAnimation>().DOPause();
        }
        InatializePosAnim();
		// Child count of the current material; OnPlacingPosition reads it again for each one.
		counter = materials [repeat].transform.childCount;
    }

    public List<GameObject> childList = new List<GameObject>();

    public void OnPlacingPosition()
    {
        once_1 = false;
		// Read before the loop, because unparenting children changes childCount as it runs.
		counter = materials [repeat].transform.childCount;
		materials[repeat].transform.parent = null;
        materials[repeat].GetComponent<BoxCollider>().enabled = false;
        hook.GetComponent<BoxCollider>().enabled = true;
        childList.Clear();
		for (int i = 0; i < counter; i++) {
			// Always index 0: detaching a child shifts the next one to 0, so childList keeps the
			// original child order.
			childList.Add(materials [repeat].transform.GetChild (0).gameObject);
			materials [repeat].transform.GetChild (0).transform.parent = null;
		}

		if (!once_1)
        {
            once_1 = true;
            Invoke("PlacingObjects", delay);
        }
    }

    void PlacingObjects()
    {
        materials[repeat].SetActive(false);
        group[repeat].PlacingPos[0].SetActive(false);
		// Over 2 seconds each child i moves to PlacingPos[i]'s world position and takes on its
		// local Euler angles and local scale.
		for (int i = 0; i < group [repeat].PlacingPos.Length; i++) {
				childList [i].transform.DOMove (group [repeat].PlacingPos [i].transform.position, 2f)
				 .OnComplete (delegate() {
				});
			childList [i].transform
				.DORotate(group [repeat].PlacingPos [i].transform.localEulerAngles, 2f);
			childList [i].transform.DOScale(group [repeat].PlacingPos [i].transform.localScale, 2f);
		}
        // Advancing before InatializePosAnim sets up the next pair; that call also resets once_2,
        // so the next placement can trigger.
        repeat++;
        InatializePosAnim();
    }

    public void InatializePosAnim()
    {
        if (repeat < materials.Length)
        {
            once_2 = false;
            group[repeat].PlacingPos[0].SetActive(true);
            group[repeat].PlacingPos[0].GetComponent<DOTweenAnimation>().DOPlay();

            materials[repeat].tag = "PickMe";
            materials[repeat].GetComponent<BoxCollider>().enabled = true;
            materials[repeat].GetComponent<DOTweenAnimation>().DOPlay();
            print("Repeat: " + repeat);
        }
        else
        {
            Invoke("GamePlay", 3f);
        }
    }
	void GamePlay()
	{
		GameManager.instance.LevelComplete();
	}
    void FixedUpdate()
    {
		if (repeat < materials.Length) {
                        // After the last material, distance keeps its old value, and once_2 stays
                        // true, so placement never fires again.
                        distance = Vector3.Distance (materials [repeat].transform.position, group [repeat].PlacingPos [0].transform.position);
		}
        // once_2 makes placement fire once per material rather than on every step it stays close.
        if (distance < placingDistance && !once_2)
        {
            once_2 = true;
            OnPlacingPosition();
        }

		DownUpStat = (int)ControlFreak2.CF2Input.GetAxis (ropeString);
		StateRotatPart = (int)ControlFreak2.CF2Input.GetAxis (rotationString);
		StateScroll = (int)ControlFreak2.CF2Input.GetAxis (trollyMoveString);

		if (StateRotatPart == -1) {
			rotAngle = rotatPart.transform.localEulerAngles.y;
			// Euler y is 0 to 360; values above 260 become negative (350 becomes -10), so the min
			// and max limits can span zero.
			rotAngle = (rotAngle > 260) ? rotAngle - 360 : rotAngle;
			if (rotAngle < maxRotatePart) {
				// Axis -1 turns the part up by 0.4 degrees per step until maxRotatePart is
				// reached; axis 1 turns it down toward minRotatePart.
				rotatPart.localEulerAngles+= new Vector3(0, 0.4f, 0);

			}

		}

		if (StateRotatPart == 1) {
			rotAngle = rotatPart.transform.localEulerAngles.y;
			rotAngle = (rotAngle > 260) ? rotAngle - 360 : rotAngle;
			if (rotAngle > minRotatePart) {
				rotatPart.localEulerAngles-= new Vector3(0, 0.4f, 0);
			}

		}

		if (StateScroll == 1) {
			// At its limit the trolley stops; the rope input below still runs.
			if (scrollPart.transform.localPosition.z < maxScroll) {
				// Translate works in local space; in FixedUpdate, Time.deltaTime is the fixed
				// step, so the trolley moves 2 units per second.
				scrollPart.Translate (Vector3.forward * Time.deltaTime * 2);
			}
		}

		if (StateScroll == -1)
		{

			if (scrollPart.transform.localPosition.z > minScroll)
			{
				scrollPart.Translate (-Vector3.forward * Time.deltaTime * 2);
			}
		}
     
		if (DownUpStat == 1) {
			// An early return ends FixedUpdate; nothing follows, so only the rope is affected.
			if (yAxis1 <= 0.02f)
            {
				return;
			}
			// Each step changes the scale by 0.04: from 0.1, pulling up gives 0.06, then 0.02, and
			// then it stops.
			yAxis1 -= 0.04f;
			float newYaxis  =  Mathf.Abs (0 - yAxis1);
			rope.transform.localScale = new Vector3 (rope.transform.localScale.x, newYaxis, rope.transform.localScale.z);

		}
		if (DownUpStat == -1) {
			if (yAxis1 >= 13f) {
				return;
			}
			yAxis1 += 0.04f;
			float newYaxis  =  Mathf.Abs (0 - yAxis1);
			rope.transform.localScale = new Vector3 (rope.transform.localScale.x, newYaxis, rope.transform.localScale.z);
		}

    }

}
