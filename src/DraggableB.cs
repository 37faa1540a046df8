/*
 * Runs an ordered drag-and-drop assembly: the player drags UI sprites one at a time onto a drop
 * zone, and each accepted drop shows the matching 3D part. Only the sprite at index spriteNum is
 * interactable, and while a drag is active Update eases that sprite toward the last pointer
 * position. When a drag ends and takingPos is not set, the sprite tweens back to its stored slot
 * in spritePos. EnableOriginal sets takingPos, advances spriteNum, shifts the remaining sprites,
 * and after the last part asks GameManager to complete the level.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using TMPro;

public class DraggableB : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public bool UseDiffCamPos;
    public GameObject mainCam;
    public float camMoveSpeed;
    public Transform[] CamPos;
    public GameObject[] draggableSprite;
    public GameObject dropSprite;
    Vector3[] spritePos;
    public GameObject[] fbx_3DModel_org;
    public GameObject[] fbx_3DModel_trans;
    Vector3 lastpos;
    private bool event_true = false;
    bool dragend = false;
    public float speed = 5f;
    public bool takingPos = false;

    public int spriteNum = 0;
    bool once = false;
    public int totalParts;
    bool activeUpdate = false;

    public static DraggableB instance;
    private void Awake()
    {
        instance = this;
    }
    void Start()
    {
        // FindObjs runs 0.1 s later, after Start has allocated spritePos below. Update does
        // nothing until FindObjs sets activeUpdate.
        Invoke("FindObjs", 0.1f);
        totalParts = fbx_3DModel_org.Length;
        // spritePos has one slot per 3D part, so draggableSprite and fbx_3DModel_trans must have
        // at least totalParts entries.
        spritePos = new Vector3[totalParts];
        for (int i = 0; i < totalParts; i++)
        {
            draggableSprite[i].tag = "S1";
        }
        dropSprite.tag = "S1";
    }
    void FindObjs()
    {
        for (int i = 0; i < draggableSprite.Length; i++)
        {
            spritePos[i] = draggableSprite[i].GetComponent<RectTransform>().anchoredPosition;
        }
        activeUpdate = true;
        for (int i = 0; i < draggableSprite.Length; i++)
        {
            // Every sprite is locked first and then only the first is unlocked, so parts can only
            // be placed in array order.
            draggableSprite[i].GetComponent<Button>().interactable = false;
        }
        draggableSprite[0].GetComponent<Button>().interactable = true;
        spriteNum = 0;
        HighlightTheDesiredObject(0);
    }
    void Update()
    {
        if(activeUpdate)
        {
            if (event_true)
            {
                if (spriteNum < totalParts)
                {
                    if (draggableSprite[spriteNum] != null)
                    {
                        // The lerp factor is a fraction of the remaining distance per frame: at 60
                        // fps with speed 5, about 0.083.
                        draggableSprite[spriteNum].transform.position = Vector3.Lerp(draggableSprite[spriteNum].transform.position, lastpos, Time.deltaTime * speed);
                    }
                }
            }
        }
    }
    string tagToBeFind;
    public void OnBeginDrag(PointerEventData eventData)
    {
        dragend = false;
        event_true = true;
        lastpos = eventData.position;
        takingPos = false;
        tagToBeFind = "S1";
        // A sprite that is not interactable is not selected, and after the last part nothing is
        // left to drop: the drop zone stays hidden then.
        if (spriteNum < totalParts && eventData.selectedObject != null && eventData.selectedObject.tag == tagToBeFind)
        {
            dropSprite.SetActive(true);
            // Enlarges the picked sprite to 1.5 over 0.1 s; OnEndDrag scales it back to 1.
            eventData.selectedObject.transform.DOScale(1.5f, 0.1f).SetEase(Ease.InOutSine);
        }
        HighlightTheDesiredObject(spriteNum);
    }
    public void OnDrag(PointerEventData eventData)
    {
        dragend = false;
        lastpos = eventData.position;

                       
    }
    public void OnEndDrag(PointerEventData eventData)
    {
        
        lastpos = eventData.position;
        dragend = true;
        event_true = false;        
        dropSprite.SetActive(false);
        // takingPos is set by EnableOriginal and cleared at the next OnBeginDrag. Returning here
        // leaves the placed sprite where it was dropped and keeps its highlight state untouched.
        if (takingPos)
        {
            return;
        }
        if (spriteNum < totalParts && draggableSprite[spriteNum] != null)
        {
            draggableSprite[spriteNum].GetComponent<RectTransform>().DOAnchorPos(spritePos[spriteNum], 0.5f).SetEase(Ease.InOutSine);
            draggableSprite[spriteNum].transform.DOScale(1f, 0.1f).SetEase(Ease.InOutSine);

        }
        // DropZoneB.dropped is static. NotDropped resets it to false 0.1 s after EnableOriginal.
        if (DropZoneB.dropped == false)
        {
            DisableHighlighter(spriteNum);
        }
       
    }

    public void HighlightTheDesiredObject(int n)
    {
        if (n < totalParts)
            fbx_3DModel_trans[n].SetActive(true);
    }
    void DisableHighlighter(int n)
    {
        if(n >= totalParts)
        {
            return;
        }
        fbx_3DModel_trans[n].SetActive(false);        
    }

    public void NotDropped()
    {
        DropZoneB.dropped = false;
    }
   
    public void EnableOriginal(int n)
    {
        fbx_3DModel_org[n].SetActive(true);
        // Hides the highlight of the current spriteNum, which is read before the increment below.
        fbx_3DModel_trans[spriteNum].SetActive(false);
        Invoke("NotDropped", 0.1f);
        takingPos = true;
        // The increment comes before ChangeCam, so the camera moves to the CamPos entry for the
        // next part.
        spriteNum++;
       
        if (UseDiffCamPos)
        {
            ChangeCam();
        }
        
        print("Sprite Num: " + spriteNum);
        if (spriteNum < totalParts)
        {
            draggableSprite[spriteNum].GetComponent<Button>().interactable = true;
            HighlightTheDesiredObject(spriteNum);
            float val;
            // Lifts every remaining sprite by 200 units, using its local y as the base: a y of
            // -300 becomes -100.
            for (int i = spriteNum; i < totalParts; i++)
            {
                RectTransform rt = draggableSprite[i].GetComponent<RectTransform>();
                val = rt.localPosition.y;
                rt.DOAnchorPosY(val + 200, 0.5f).SetEase(Ease.InOutBounce);
            }
            // Runs after the 0.5 s lift has finished, so sprites that are dropped elsewhere later
            // return to their lifted positions.
            Invoke("RecordSpritePositions", 1f);
        }
        else
        {
            Invoke("OnLevelComplete", 3f);
        }
    }
    void OnLevelComplete()
    {
        GameManager.instance.LevelComplete();
    }

    void RecordSpritePositions()
    {
        for (int i = spriteNum; i < draggableSprite.Length; i++)
        {
            spritePos[i] = draggableSprite[i].GetComponent<RectTransform>().anchoredPosition;
        }
    }
     public void ChangeCam()
        {
        if (spriteNum < CamPos.Length)
        {
            // camMoveSpeed is passed as the tween duration in seconds, so larger values move the
            // camera more slowly.
            mainCam.transform.DOMove(CamPos[spriteNum].position, camMoveSpeed, false);
            mainCam.transform.DOLocalRotate(CamPos[spriteNum].localEulerAngles, camMoveSpeed);
        }
    }
}
