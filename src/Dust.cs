using UnityEngine;

public class Dust : MonoBehaviour {

    private SpriteRenderer stuff;

	// Use this for initialization
	void Start () {
        stuff = GetComponentInChildren<SpriteRenderer>();
	}
	
	// Update is called once per frame
	void Update () {
        transform.position += transform.right * Time.deltaTime;
        // Alpha drops by 5/255 per frame, so from full it lasts about 52 frames.
        stuff.color -= new Color32(0,0,0,5);
        if (stuff.color.a < 0)
        {
            Destroy(gameObject);
        }
	}
}
