/*
 * Relays physics events from this object to methods on its ancestors. Each trigger enter, stay or
 * exit, and each particle hit, checks the other object's tag against a fixed list. On a match it
 * calls the method named in the matching public string field through SendMessageUpwards, which
 * reaches this object and every ancestor. Most cases pass the other object as the argument.
 * "PlaceHere" passes this object instead, and some enter cases deactivate the other object after
 * sending.
 */
using UnityEngine;

public class SendMsgToParent : MonoBehaviour
{
    /// <summary>
    /// One method name serves every tag in the enter branch, so the receiving method must tell the
    /// tags apart itself.
    /// </summary>
    public string                   parentFnOnTriggerEnter;
    public string                   prntFnOnTrgStay;
    public string                   parentFnOnTriggerExit;
    public string                   parentFnOnCollisionEnter;
    public string                   parentFnOnParticleCol;
    public static string             point;

    void OnTriggerEnter( Collider other )
    {
        // A name left unassigned (null, or empty as the Inspector saves it) is caught here.
        if ( !string.IsNullOrEmpty( parentFnOnTriggerEnter ) )
        {
            // At most one tag in this chain matches per call, and a tag not listed here sends
            // nothing.
            if ( other.gameObject.tag == "PickMe" )
            {
                gameObject.SendMessageUpwards( parentFnOnTriggerEnter, other.gameObject );
            } else if ( other.gameObject.tag == "PlaceHere" )
            {
                // Here this object is the argument, not the entering one. The entering object is
                // deactivated only after the synchronous message, so the receiver still sees it
                // active.
                gameObject.SendMessageUpwards( parentFnOnTriggerEnter, gameObject );
                other.gameObject.SetActive( false );
            } else if ( other.gameObject.tag == "ABC" )
            {
                gameObject.SendMessageUpwards( parentFnOnTriggerEnter, other.gameObject );
            } else if ( other.gameObject.tag == "Parking" )
            {
                gameObject.SendMessageUpwards( parentFnOnTriggerEnter, other.gameObject );
                // As with "PlaceHere", the receiver runs before the entering object is
                // deactivated.
                other.gameObject.SetActive( false );
            } else if ( other.gameObject.tag == "Orange" )
            {
                gameObject.SendMessageUpwards( parentFnOnTriggerEnter, other.gameObject );
            } else if ( other.gameObject.tag == "OrangeJuice" )
            {
                gameObject.SendMessageUpwards( parentFnOnTriggerEnter, other.gameObject );
            } else if ( other.gameObject.tag == "Loader" )
            {
                gameObject.SendMessageUpwards( parentFnOnTriggerEnter, other.gameObject );
            } else if ( other.gameObject.tag == "TreeHighligh" )
            {
                gameObject.SendMessageUpwards( parentFnOnTriggerEnter, other.gameObject );
            } else if ( other.gameObject.tag == "LightString" )
            {
                gameObject.SendMessageUpwards( parentFnOnTriggerEnter, other.gameObject );
            } else if ( other.gameObject.tag == "LightPoles" )
            {
                gameObject.SendMessageUpwards( parentFnOnTriggerEnter, other.gameObject );
            }

            // This is a separate if rather than part of the chain above. A tag is a single string,
            // so a "Floor" object matches only here.
            if ( other.gameObject.tag == "Floor" )
            {
                gameObject.SendMessageUpwards( parentFnOnTriggerEnter, other.gameObject );
            }
        } else
        {
            // This is logged on every trigger enter while the name is empty, whatever the tag.
            print( "Function name is not assign in onspector" );
        }
    }

    void OnTriggerStay( Collider other )
    {
        // This handler runs on each physics step while the other collider stays inside, so the
        // receiver gets repeated messages for the same object.
        if ( !string.IsNullOrEmpty( prntFnOnTrgStay ) )
        {
            if ( other.gameObject.tag == "Snow" )
            {
                gameObject.SendMessageUpwards( prntFnOnTrgStay, other.gameObject );
            } else if ( other.gameObject.tag == "Gravel" )
            {
                gameObject.SendMessageUpwards( prntFnOnTrgStay, other.gameObject );
            } else if ( other.gameObject.tag == "RouletteNum" )
            {
                gameObject.SendMessageUpwards( prntFnOnTrgStay, other.gameObject );
            }
                }
        else
        {
            print("Function name is not assign in onspector");
        }
    }

    void OnTriggerExit( Collider other )
    {
        if ( !string.IsNullOrEmpty( parentFnOnTriggerExit ) )
        {
            // "Snow" is reported both while staying and on exit, which lets a receiver tell when
            // contact ends.
            if ( other.gameObject.tag == "Snow" )
            {
                gameObject.SendMessageUpwards( parentFnOnTriggerExit, other.gameObject );
            } else if ( other.gameObject.tag == "XYZ" )
            {
                gameObject.SendMessageUpwards( parentFnOnTriggerExit, other.gameObject );
            }
        } else
        {
            print( "Function name is not assign in onspector" );
        }
    }

    void OnCollisionEnter( Collision other )
    {
       
    }

    /// <summary>
    /// Relays "Fire" particle hits when parentFnOnParticleCol is assigned.
    /// </summary>
    void OnParticleCollision( GameObject other )
    {

        // The tag test comes first. When no name is set, hits are ignored without the log the
        // trigger handlers print.
        if ( other.gameObject.tag == "Fire" && !string.IsNullOrEmpty( parentFnOnParticleCol ) )
        {
            gameObject.SendMessageUpwards( parentFnOnParticleCol, other.gameObject );
        }
    }
}
