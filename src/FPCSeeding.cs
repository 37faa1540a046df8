/*
 * Runs a first-person seeding task driven by a raycast from the centre of the screen. Looking at
 * an object tagged S1 within 3 units shows the Pick button. Pressing it hides that object and adds
 * ten to objInHand. While holding seeds, looking at an S2 target enables Place, which spawns
 * particles, untags the target and uses one seed. Every tenth placement locks the buttons and
 * switches the next seed and row onto layer 0. The thirtieth placement calls
 * GameManager.LevelComplete after 3 s.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.UI;

public class FPCSeeding : MonoBehaviour
{
    public UnityEvent start;

    [Space(100f)]
    private Camera cam;
    public int objInHand = 0;
    bool sendMsg;
    bool isBtn;
    bool isPicked;
    bool isPlaced;

    public GameObject btn_Pick;
    public GameObject btn_Place;
    public GameObject needMore;
    public GameObject pickNumTxt;
    GameObject obj_1, obj_2;

    public static bool x;

    public GameObject particles;

    public GameObject seed_1, seed_2, seed_3;

    public GameObject row1, row2, row3;

    public GameObject mst_2, mst_3;

    int counter = 0;
    void Start()
    {
        // FixedUpdate casts every ray through this child camera, so the object must have a Camera
        // below it.
        cam = this.GetComponentInChildren<Camera>();
        start.Invoke();
        
    }
    private void FixedUpdate()
    {
        // Viewport (0.5, 0.5) is the screen centre, so the player aims with the view itself.
        Ray ray = cam.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, 3f))
        {

            if (hit.transform.gameObject.tag == "S1")
            {
                obj_1 = hit.transform.gameObject;

                print("Hello From Outside");
                // sendMsg limits this setup to one run per look at an S1 object. It clears only
                // when the ray hits something else and no seeds are held.
                if (!sendMsg)
                {
                    sendMsg = true;
                    print("Inside send msg");
                    btn_Pick.SetActive(true);
                    btn_Place.SetActive(false);
                    isBtn = true;
                    btn_Pick.GetComponent<Button>().interactable = true;
                }
            }
            else
            {
                // While seeds are held, looking away from S1 leaves the Pick button as it is. The
                // button was already made non-interactable in OnPickBtn.
                if (!isPicked)
                {
                    sendMsg = false;

                    if (isBtn)
                    {
                        btn_Pick.SetActive(false);
                        isBtn = false;
                    }
                }
            }

            if (hit.transform.gameObject.tag == "S2" && isPicked)
            {
                obj_2 = hit.transform.gameObject;

                if (isPicked)
                {
                    btn_Place.SetActive(true);
                    btn_Pick.SetActive(false);
                    btn_Place.GetComponent<Button>().interactable = true;
                    isBtn = true;
                }
            }
            else
            {
                // Looking away from S2 while holding greys the Place button out but keeps it
                // visible.
                if (hit.transform.gameObject.tag != "S2" && isPicked && isBtn)
                {
                    btn_Place.GetComponent<Button>().interactable = false;
                    isBtn = false;
                }
            }
            print("Hiting: " + hit.transform.name);
        }
        else
        {
            print("Hit Nothing");
        }
    }

    public void OnPickBtn()
    {
        // obj_1 is the last S1 object the ray hit, and it stays set after the ray moves away.
        obj_1.SetActive(false);

        objInHand += 10;
        pickNumTxt.SetActive(true);
        pickNumTxt.GetComponentInChildren<Text>().text = objInHand.ToString();
        btn_Pick.GetComponent<Button>().interactable = false;
        isPlaced = false;
        isPicked = true;
        needMore.SetActive(false);
    }
    public void OnPlaceBtn()
    {
        Instantiate(particles, new Vector3(obj_2.transform.position.x, obj_2.transform.position.y + 0.5f, obj_2.transform.position.z), Quaternion.identity);
        // Removing the tag stops the ray from offering Place on the same target again.
        obj_2.tag = "Untagged";
        objInHand -= 1;
        counter++;       

        pickNumTxt.GetComponentInChildren<Text>().text = objInHand.ToString();

        // counter counts placements across all picks, so 10, 20 and 30 mark the end of each
        // ten-seed batch.
        if (counter == 10)
        {
            btn_Place.GetComponent<Button>().interactable = false;
            isPlaced = false;
            isPicked = false;            
            needMore.SetActive(true);
            // Layer 0 is Unity's Default layer. The next seed and row go onto it, while the
            // finished row moves to layer 3.
            seed_2.layer = 0;
            mst_2.SetActive(true);
            for (int i = 0; i < row2.transform.childCount; i++)
            {
                row2.transform.GetChild(i).gameObject.layer = 0;
            }
            for (int i = 0; i < row1.transform.childCount; i++)
            {
                row1.transform.GetChild(i).gameObject.layer = 3;
            }
        }
        else if(counter == 20)
        {
            btn_Place.GetComponent<Button>().interactable = false;
            isPlaced = false;
            isPicked = false;            
            needMore.SetActive(true);
            seed_3.layer = 0;
            mst_3.SetActive(true);
            for (int i = 0; i < row3.transform.childCount; i++)
            {
                row3.transform.GetChild(i).gameObject.layer = 0;
            }
            for (int i = 0; i < row2.transform.childCount; i++)
            {
                row2.transform.GetChild(i).gameObject.layer = 3;
            }
        }
        else if(counter == 30)
        {
            btn_Place.GetComponent<Button>().interactable = false;
            // The 3 s delay leaves the last particles playing before the completion panel appears.
            Invoke("OnLevelComplete", 3f);
        }
    }

    void OnLevelComplete()
    {
        GameManager.instance.LevelComplete();
    }
}
