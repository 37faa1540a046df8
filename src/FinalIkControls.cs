using UnityEngine;

/// <summary>
/// This class has no behaviour, because both Start and Update are empty.
/// </summary>
public class FinalIkControls : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
