using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Types a string into the Text beside it one character at a time. The whole string is kept in
/// saveMyText, so GameManager.GetmissionStat can show it again at once.
/// </summary>
[RequireComponent(typeof(Text))]
public class TyppingText : MonoBehaviour
{
    public static string saveMyText;
    public float delay = 0.05f;

    public string text
    {
        set
        {
            saveMyText = value;
            StopAllCoroutines();
            StartCoroutine(TypeText(value));
        }
    }

    IEnumerator TypeText(string st)
    {
        Text myText = GetComponent<Text>();
        myText.text = "";
        foreach (char letter in st)
        {
            myText.text += letter;
            yield return new WaitForSeconds(delay);
        }
    }
}
