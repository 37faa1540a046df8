/*
 * Adds each reported count to a running total and fills the bar with total divided by numToDo.
 * Level completion is reported once, when numToDo is reached.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressTracker : MonoBehaviour {

	public  Image progressBar;
    public int counter;
    public int numToDo;
    bool once;

    public void OnProgressBar(int count)
    {
        counter += count;
        progressBar.fillAmount = (float)counter / numToDo;
        if ((counter == numToDo || counter>numToDo) && !once)
        {
            once = true;
          GameManager.instance.LevelComplete();
        }
    }
}
