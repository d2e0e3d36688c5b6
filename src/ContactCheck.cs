using UnityEngine;

/// <summary>
/// Reports whether a wheel touches "ground"-tagged colliders by setting the front or rear contact
/// flag on the CarControl of the "Player" object, with IsFront choosing which flag.
/// </summary>
public class ContactCheck : MonoBehaviour {

    private CarControl mainscript;
    public bool IsFront;

	// Use this for initialization
	void Start () {

        mainscript = GameObject.FindGameObjectWithTag("Player").GetComponent<CarControl>();

	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Stay sets the flag on every physics step while touching, so if one ground piece exits while
    /// another still touches, the flag is set again on the next step.
    /// </summary>
    void OnCollisionStay2D(Collision2D coll)
    {
        if (coll.collider.gameObject.CompareTag("ground"))
        {
            if (IsFront)
            {
                mainscript.contactFront = true;
            }
            else
            {
                mainscript.contactBack = true;
            }

        }

    }

    /// <summary>
    /// Exit clears the flag that CarControl reads to score wheelies and airtime.
    /// </summary>
    void OnCollisionExit2D(Collision2D coll)
    {
        if (coll.collider.gameObject.CompareTag("ground"))
        {
            if (IsFront)
            {
                mainscript.contactFront = false;
            }
            else
            {
                mainscript.contactBack = false;
            }

        }


    }


}
