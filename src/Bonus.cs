/*
 * Acts as a pickup that either refuels the car (type 0) or adds coins (other types), with a coin
 * value rolled once at start. Touching the "Car" tagged object during Normal play applies the
 * effect through the CarControl on the "Player" object, plays a clip on the camera's AudioSource,
 * and destroys the pickup. Pickups left 50 or more units behind the car are destroyed too.
 */
using UnityEngine;

public class Bonus : MonoBehaviour
{

    public Sprite[] coins;

    public int type;
    public AudioClip[] clip = new AudioClip[2];

    private int cost;
    private CarControl mainScript;
    private GameObject Car;
    private AudioSource audio;

    // Use this for initialization
    void Start()
    {
        audio = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<AudioSource>();
        cost = 5;
        Car = GameObject.FindGameObjectWithTag("Car");
        if (type != 0)
        {
            // The checks run from common to rare and each later match overwrites the earlier one,
            // so the rarest matching tier wins: chance 12 passes <35, <25, <20 and <15 and ends at
            // 250, while chance 40 keeps the default 5.
            int chance = UnityEngine.Random.Range(0, 100);
            if (chance < 35)
            {
                cost = 10;
                GetComponent<SpriteRenderer>().sprite = coins[0];
            }
            if (chance < 25)
            {
                cost = 50;
                GetComponent<SpriteRenderer>().sprite = coins[1];
            }
            if (chance < 20)
            {
                cost = 100;
                GetComponent<SpriteRenderer>().sprite = coins[2];
            }
            if (chance < 15)
            {
                cost = 250;
                GetComponent<SpriteRenderer>().sprite = coins[3];
            }
            if (chance < 5)
            {
                cost = 500;
                GetComponent<SpriteRenderer>().sprite = coins[4];
            }

        }

        mainScript = GameObject.FindGameObjectWithTag("Player").GetComponent<CarControl>();
    }

    // Update is called once per frame
    void Update()
    {

        var pos = Car.transform.position;
        var offset = pos.x - transform.position.x;
        if (offset >= 50)
        {
            Destroy(gameObject);
        }

    }


    void OnTriggerEnter2D(Collider2D other)
    {
        if (GameMenuState.NGMS.getState() == GameMenuState.State.Normal)
        {
            if (other.gameObject.CompareTag("Car"))
            {
                // Only types 0 and 1 have an effect; any other type is still destroyed below
                // without giving anything.
                switch (type)
                {

                    case 0:
                        mainScript.addFuel(100);
                        audio.PlayOneShot(clip[0]);
                        break;
                    case 1:
                        mainScript.addScore(cost);
                        audio.PlayOneShot(clip[1]);
                        break;


                }      

                Destroy(gameObject);
            }

        }

    }
}
