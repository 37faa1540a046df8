/*
 * Tracks level progress. Start shows the objective chosen by objNum, and TaskManager switches
 * between the objective objects in order. OnProgressBar adds to counter, fills the bar by counter
 * over numToDo, and calls GameManager.instance.LevelComplete once when counter reaches numToDo.
 */
using UnityEngine;
using UnityEngine.UI;

public class TaskHandler : MonoBehaviour
{
    public static TaskHandler        instance;
    public int                       objNum;
    public GameObject[]              objective;
    public Image                     progressBar;
    public int                       counter;
    public int                       numToDo;
    bool                             once;

    // Use this for initialization
    void Start()
    {
        instance = this;

        if ( objective != null )
        {
            TaskManager( objNum );
        }
    }

    public void TaskManager( int obj )
    {
        print( "Task Manager" );

        // Cases 2 and 3 hide the previous objective and show the next; any other value changes
        // nothing. Case 3 needs at least three objective entries.
        switch ( obj )
        {
            case 1:
                objective[ 0 ].SetActive( true );
                print( "Case 1" );
                break;
            case 2:
                objective[ 0 ].SetActive( false );
                objective[ 1 ].SetActive( true );
                print( "Case 2" );
                break;
            case 3:
                objective[ 1 ].SetActive( false );
                objective[ 2 ].SetActive( true );
                break;
        }
    }

    public void OnProgressBar( int count )
    {
        counter += count;
        // The float cast avoids integer division: counter 3 of numToDo 4 fills 0.75 rather than 0.
        progressBar.fillAmount = ( float )counter / numToDo;

        // Reaching or passing the target completes the level once.
        if ( ( counter == numToDo || counter > numToDo ) && !once )
        {
            once = true;
            GameManager.instance.LevelComplete();
        }
    }
}
