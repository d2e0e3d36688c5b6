/*
 * Sets the sprite for the saved level choice and scrolls it at 3% of the parent's x movement for
 * parallax; once its local x drops below -32, the offset jumps 95.8 units ahead.
 */
using UnityEngine;

public class Background : MonoBehaviour
{

    public Sprite[] Images;
    private float offset;
    private float speed = 0.03f;
    private int lvlChosen;

    // Use this for initialization
    void Start()
    {
        offset = transform.localPosition.x;
        lvlChosen = PlayerPrefs.GetInt("LevelChosen", 0);

        gameObject.GetComponent<SpriteRenderer>().sprite = Images[lvlChosen];
    }

    // Update is called once per frame
    void Update()
    {

        transform.localPosition = new Vector3((-transform.parent.position.x * speed) + offset, transform.localPosition.y, transform.localPosition.z);

        if (transform.localPosition.x < -32)
        {
            offset += 95.8F;
        }

    }

}
