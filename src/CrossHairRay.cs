/*
 * Each physics step casts a 2-unit ray through the centre of the child camera's view to run a
 * pick-then-place cycle. While nothing is held, aiming at an "S1" object starts its animation and
 * shows the pick button. OnPickBtn hides that object, adds addIn to objInHand and switches to
 * place mode. Aiming at an "S2" object then shows the place button, and a place handler untags
 * that spot, spends one held item and counts placements toward completion. The static rewindAnim
 * flag tells DetectRayCast objects to rewind whenever the ray is off a valid target.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class CrossHairRay : MonoBehaviour
{
    /// <summary>
    /// Invoked once from Start.
    /// </summary>
    public UnityEvent start;
    [Space(100)]
    private Camera cam;

    // Game Play
    public int objInHand;
    public int addIn;
    public GameObject particles;
    public Transform instPos;
    bool sendMsg;
    bool isBtn;
    public bool isPicked;
    bool isPlaced;

    // Game Objects
    public GameObject btn_Pick;
    public GameObject btn_Place;
    public GameObject needMore;
    public GameObject pickNumTxt;
	GameObject obj_1, obj_2;
	public Material mat;

    /// <summary>
    /// Static, so one flag is shared by all instances and read by every DetectRayCast.
    /// </summary>
    public static bool rewindAnim;
    // Use this for initialization
    void Start()
	{
		cam = GetComponentInChildren<Camera>();
		start.Invoke();
		rewindAnim = false;
    }
	GameObject rayDr;
	/// <summary>
	/// Last "S2" object aimed at; only OnPlaceBtnCrop reads it.
	/// </summary>
	static GameObject newObj;
    /// <summary>
    /// Placements made so far; OnPlaceBtn ends the level at 14, the other two handlers at 30.
    /// </summary>
    int counter;
    void FixedUpdate()
    {
        Ray ray = cam.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, 2f))
        {
            // Get 1st Obj
            if (hit.transform.gameObject.tag == "S1" && !isPicked)
            {
                rewindAnim = false;
                // Setting btns
                obj_1 = hit.transform.gameObject;
                // sendMsg stops StartAnim being re-sent on every step while the ray stays on an
                // "S1" target; it resets when the ray moves off while nothing is held.
                if (!sendMsg)
                {
                    sendMsg = true;
                    hit.transform.gameObject.SendMessage("StartAnim");
                    // Enable btns
                    btn_Pick.gameObject.SetActive(true);
                    btn_Place.gameObject.SetActive(false);
                    isBtn = true;
                    btn_Pick.GetComponent<Button>().interactable = true;
                }
            }
            else if (!isPicked)
            {
                // Stop Animation
                rewindAnim = true;
                sendMsg = false;
                // Enable/Disable btns
                if (isBtn)
                {
                    btn_Pick.gameObject.SetActive(false);
                    isBtn = false;
                }
            }

            // Get 2nd Obj
            if (hit.transform.gameObject.tag == "S2" && isPicked)
            {
                // Setting btns
                obj_2 = hit.transform.gameObject;

                if (isPicked && obj_2 != null)
                {
                    rewindAnim = false;
                    // Setting btns
                    btn_Place.gameObject.SetActive(true);
                    btn_Pick.gameObject.SetActive(false);
                    // Enable btns
                    btn_Place.GetComponent<Button>().interactable = true;
                    isBtn = true;
                    newObj = hit.transform.gameObject;
                }

            }
            else
            {
				// While holding items, aiming at anything other than "S2" greys out the place
				// button but leaves it shown; isBtn stops this from repeating.
				if(hit.transform.gameObject.tag != "S2" && isPicked && isBtn)
				{
					btn_Place.GetComponent<Button>().interactable = false;
					rewindAnim = true;
					isBtn = false;
				}
            }
        }
        else
        {
            // A miss only sets the rewind flag; the buttons stay as they are.
            rewindAnim = true;
        }

    }

    #region Common Script Part For Crops
    public void OnPickBtn()
    {
        // Game Play
        obj_1.SetActive(false);
        // One pick gives addIn items, which are then placed one at a time.
        objInHand = objInHand + addIn;

		pickNumTxt.gameObject.SetActive(true);
		pickNumTxt.GetComponentInChildren<Text>().text = objInHand.ToString();
        
        btn_Pick.GetComponent<Button>().interactable = false;

        // Game Objects
        btn_Pick.gameObject.SetActive(false);
        isPlaced = false;
        isPicked = true;
        needMore.SetActive(false);

        // Next Sequency
        StarsAndCoins.instance.GoToDestination_1();
    }


    public void OnPlaceBtn()
    {
        // The planted spot is handed on, so aiming at another spot meanwhile doesn't change it.
        StartCoroutine(ChangeMat(obj_2));
        StarsAndCoins.instance.GoToDestination_2();
        // Untagging stops the ray treating this spot as a place target again.
        obj_2.tag = "Untagged";
        // Score
        objInHand = objInHand - 1;

        counter++;
		// Shows the items remaining against addIn, e.g. "3 / 5".
		pickNumTxt.GetComponentInChildren<Text>().text = objInHand.ToString()+" / "+addIn;
		// Once the hand is empty, place mode ends: 14 placements finish the level after 3 seconds,
		// and fewer show needMore so the player picks again.
		if (objInHand == 0) {
            btn_Place.GetComponent<Button>().interactable = false;
            isPlaced = false;
            isPicked = false;
			if (counter >= 14) {
				Invoke ("OnLevelComplete", 3f);
			} else {
				needMore.SetActive (true);
			}
		}
    }

    /// <summary>
    /// Swaps in mat half a second after placing, so the change shows after the place action.
    /// </summary>
    IEnumerator ChangeMat(GameObject planted)
    {
        yield return new WaitForSeconds(0.5f);
        planted.GetComponent<MeshRenderer>().material = mat;
    }

    public void OnPlaceBtnFrt()
    {
        obj_2.tag = "Untagged";
        // Score
        objInHand = objInHand - 1;
        counter++;
        pickNumTxt.GetComponentInChildren<Text>().text = objInHand.ToString();

        isPlaced = false;
		
		if(counter == 30) {
			btn_Place.GetComponent<Button> ().interactable = false;
			isPlaced = false;
			isPicked = false;
			Invoke ("OnLevelComplete", 3f);
		}
    }

	public void OnPlaceBtnCrop()
	{
        StarsAndCoins.instance.GoToDestination_2();
        print("Name: " + newObj.name);
        // Hides the spot's first child and shows its second, so the spot must have at least two
        // children.
        newObj.transform.GetChild(0).transform.gameObject.SetActive(false);
        newObj.transform.GetChild(1).transform.gameObject.SetActive(true);
        // Score
        newObj.tag = "Untagged";
		objInHand = objInHand - 1;
		counter++;
		pickNumTxt.GetComponentInChildren<Text>().text = objInHand.ToString();
		if(counter == 30) {
			btn_Place.GetComponent<Button> ().interactable = false;
			Invoke ("OnLevelComplete", 3f);
		}
	}
    void OnLevelComplete()
    {
        GameManager.instance.LevelComplete();
    }
    #endregion

}
