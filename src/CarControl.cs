/*
 * Drives a side-scrolling run. It spawns the chosen car, turns held accelerate and brake buttons
 * into wheel-joint motor speed, burns fuel, tracks distance against rising checkpoints, and scores
 * airtime, wheelies and flips. Each Update in the Normal state calls Controls, DistanceMeter,
 * Output and TrackProgress in that order and fades the combo text. ContactCheck components write
 * the ground-contact flags, and Bonus pickups call addFuel and addScore. GameEnd runs once, when
 * fuel runs out or when called from outside; it picks the end state and adds the run's totals,
 * record and coins to PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

public class CarControl : MonoBehaviour
{
    public GameObject Car, CoG, Sparks;
    public GameObject[] Cars, LowPoint = new GameObject[2], Clouds;
    public Sprite[] Heads, Bodies;
    public AudioClip[] motorSound;

    public SpriteRenderer CharHead, CharBody;

    public bool accel, brake;
    public Slider fuelGauge;
    public Text distanceText, RecordLabel, CoinCount, Combo;
    public PhysicsMaterial2D Tires;

    public bool contactFront, contactBack;

    private AudioSource audio;
    private WheelJoint2D WheelFront, WheelRear;
    private Vector3 lastPos, oldPos;
    /// <summary>
    /// speed is the motor speed and is negative when accelerating. distanceTraveled sums x movement
    /// and can shrink, distMem keeps its highest value, and targetDistance is the next checkpoint.
    /// </summary>
    private float speed, distanceTraveled, distMem, fuel, startingPosition, record, targetDistance, airtime, wheelie;
    private float airTotal, wheelieTotal, wFrRad, wBckRad;
    private int levelScore, carModel, charModel, frontflips, backflips, currLvl;
    private bool checkpoint, dead, dust;
    /// <summary>
    /// Index 0 is four-wheel drive, 1 engine, 2 suspension and 3 tires; Start reads each for the
    /// current car model.
    /// </summary>
    public int[] upgradeLevels = new int[4];

    /// <summary>
    /// WindupRotation adds up signed z rotation until a full flip is scored, and flips is that sum
    /// in whole turns of 360.
    /// </summary>
    private float flips, deltaRotation, currentRotation, WindupRotation;


    void Awake()
    {
        RecordLabel = GameObject.FindGameObjectWithTag("RecordLabel").GetComponent<Text>();

        //Store currently selected car.
        carModel = PlayerPrefs.GetInt("ChosenCar", 0);
        // The saved ChosenCar index selects both the car prefab and, below, its motor clip; the
        // car is parented to this object.
        Car = Instantiate(Cars[carModel], transform.position, Cars[carModel].transform.rotation) as GameObject;
        Car.transform.parent = gameObject.transform;

        audio = GetComponent<AudioSource>();
        audio.clip = motorSound[carModel];
        // Turning the source off and on again restarts it with the new clip when it plays on
        // awake.
        audio.enabled = false;
        audio.enabled = true;
    }

    // Use this for initialization
    void Start()
    {
        dead = false;
        LowPoint[0] = GameObject.FindGameObjectWithTag("LP1");
        LowPoint[1] = GameObject.FindGameObjectWithTag("LP2");

        record = PlayerPrefs.GetFloat("record" + Application.loadedLevelName, 0);
        charModel = PlayerPrefs.GetInt("ChosenChar", 0);

        upgradeLevels[0] = PlayerPrefs.GetInt("4WD" + carModel.ToString(), 0);
        upgradeLevels[1] = PlayerPrefs.GetInt("Engine" + carModel.ToString(), 0);
        upgradeLevels[2] = PlayerPrefs.GetInt("Suspension" + carModel.ToString(), 0);
        upgradeLevels[3] = PlayerPrefs.GetInt("Tires" + carModel.ToString(), 0);

        targetDistance = 150;

        currLvl = PlayerPrefs.GetInt("LevelChosen", 0);

        // Moves the first checkpoint past the stored record through the steps 250, 500, 750, 1000,
        // then +1000 up to 10000, 25000, then +25000 up to 100000, then ×10. For example, a record
        // of 600 gives 750.
        while (record >= targetDistance)
        {
            if (targetDistance <= 150)
            {
                targetDistance += 100;

            }
            else if (targetDistance < 1000)
            {
                targetDistance += 250;

            }
            else if (targetDistance < 10000)
            {
                targetDistance += 1000;

            }
            else if (targetDistance < 25000)
            {
                targetDistance += 15000;

            }
            else if (targetDistance < 100000)
            {
                targetDistance += 25000;

            }
            else
            {
                targetDistance *= 10;


            }
        }



        startingPosition = transform.position.x;
        lastPos = transform.position;

        CharBody = GameObject.FindGameObjectWithTag("CharBody").GetComponent<SpriteRenderer>();
        CharHead = GameObject.FindGameObjectWithTag("CharHead").GetComponent<SpriteRenderer>();
        CharHead.sprite = Heads[charModel];
        CharBody.sprite = Bodies[charModel];

        if (carModel == 1 || carModel == 3)
        {
            Sparks = GameObject.FindGameObjectWithTag("Sparks");
            Sparks.SetActive(false);
        }

        fuelGauge = GameObject.FindGameObjectWithTag("FuelSlider").GetComponent<Slider>();
        distanceText = GameObject.FindGameObjectWithTag("DistanceText").GetComponent<Text>();

        CoinCount = GameObject.FindGameObjectWithTag("CoinCounter").GetComponent<Text>();

        // The component order on the car decides the wheels: index 0 is taken as rear and index 1
        // as front.
        WheelFront = Car.GetComponents<WheelJoint2D>()[1];
        WheelRear = Car.GetComponents<WheelJoint2D>()[0];
        // LowPoint[0] becomes the rear wheel body and LowPoint[1] the front, replacing the tagged
        // objects found at the top of Start.
        LowPoint[0] = WheelRear.connectedBody.gameObject;
        wFrRad = LowPoint[0].GetComponent<CircleCollider2D>().radius;
        LowPoint[1] = WheelFront.connectedBody.gameObject;
        wBckRad = LowPoint[1].GetComponent<CircleCollider2D>().radius;

        // Friction rises 0.2 per tire level from 0.5, so level 2 gives 0.9; the change applies to
        // every collider sharing this material.
        Tires.friction = 0.5f + 0.2f * upgradeLevels[3];

        fuel = 100;

        // The shared menu state gates nearly all input and per-frame work in this class, so the
        // run starts here.
        GameMenuState.NGMS.ChangeState(GameMenuState.State.Normal);

        oldPos = Car.transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        if (GameMenuState.NGMS.getState() == GameMenuState.State.Normal)
        {
            Controls();
            DistanceMeter();
            Output();

            TrackProgress();

            // Alpha drops 0.3 per second and clamps at 0, so a message set to full alpha by
            // ComboMessage fades out in about 3.3 seconds.
            Color temp = Combo.color;
            if (temp.a > 0)
            {
                if (temp.a - 0.3f * Time.deltaTime >= 0)
                {
                    temp.a = temp.a - 0.3f * Time.deltaTime;
                }
                else
                {
                    temp.a = 0f;
                }

                Combo.color = temp;
            }
        }
        else if (GameMenuState.NGMS.getState() == GameMenuState.State.Won || GameMenuState.NGMS.getState() == GameMenuState.State.Lost ||
            GameMenuState.NGMS.getState() == GameMenuState.State.LostWithRecord) // Coasting after winning, losing.
        {
            // After the run ends the motors are released so the car coasts, and speed decays
            // toward 0 at half its value per second.
            WheelRear.useMotor = false;
            WheelFront.useMotor = false;
            speed -= (speed / 2) * Time.deltaTime;
        }

        if (GameMenuState.NGMS.getState() == GameMenuState.State.Lost || GameMenuState.NGMS.getState() == GameMenuState.State.LostWithRecord ||
            GameMenuState.NGMS.getState() == GameMenuState.State.Won)
        {
            // Sparks is only assigned for car models 1 and 3 in Start, so other models must not
            // touch it.
            if (carModel == 1 || carModel == 3)
            {
                Sparks.SetActive(false);
            }

        }


    }

    void Controls()
    {
        if (GameMenuState.NGMS.getState() == GameMenuState.State.Normal)
        {
            if (accel || brake)
            {
                if (accel) // Accelerate
                {
                    // Forward motion uses negative speed. It drops 6000 per second until it passes
                    // -(1000 + 400 × engine level), for example -1800 at level 2. The cap is
                    // checked before the step, so the last frame can go slightly past it.
                    if (speed <= 0f)
                    {
                        if (speed > -(1000 + upgradeLevels[1] * 400))
                        {
                            speed -= 1500 * Time.deltaTime * 4;
                        }
                        WheelRear.useMotor = true;
                        if (upgradeLevels[0] == 1)
                        {
                            WheelFront.useMotor = true;
                        }
                    }
                    else
                    {
                        // Accelerating while speed is positive (reversing) first resets it to 0,
                        // so the wheel stops before turning the other way.
                        speed = 0;
                        WheelRear.useMotor = true;
                        if (upgradeLevels[0] == 1)
                        {
                            WheelFront.useMotor = true;
                        }
                    }

                }

                // If both buttons are held, both blocks run, and braking sees the speed that
                // accelerating just set.
                if (brake) // Braking
                {
                    // Braking mirrors accelerating with positive speed, so once the car stops,
                    // holding brake drives it backward.
                    if (speed >= 0)
                    {
                        if (speed < (1000 + upgradeLevels[1] * 400))
                        {
                            speed += 1500 * Time.deltaTime * 4;
                        }
                        WheelRear.useMotor = true;
                        if (upgradeLevels[0] == 1)
                        {
                            WheelFront.useMotor = true;
                        }
                    }
                    else
                    {
                        speed = 0;
                        WheelRear.useMotor = true;
                        if (upgradeLevels[0] == 1)
                        {
                            WheelFront.useMotor = true;
                        }
                    }

                }

                // Torque grows 600 per engine level from 800. The front wheel gets the motor only
                // when the four-wheel-drive level is exactly 1.
                JointMotor2D motor = new JointMotor2D();
                motor.motorSpeed = speed;
                motor.maxMotorTorque = 800 + upgradeLevels[1] * 600;
                WheelRear.motor = motor;
                if (upgradeLevels[0] == 1)
                {
                    WheelFront.motor = motor;
                }
            }
            else if (!accel && !brake)
            {
                // Just rolling
                WheelRear.useMotor = false;
                WheelFront.useMotor = false;
                // With no input the motors are off and speed decays, so a new press starts from a
                // smaller value.
                speed -= (speed / 2) * Time.deltaTime;
            }
        }
    }

    void DistanceMeter()
    {
        if (GameMenuState.NGMS.getState() == GameMenuState.State.Normal)
        {
            // This is the car's x change since the last Normal frame, so moving backward lowers
            // distanceTraveled.
            var offset = Car.transform.position.x - lastPos.x;

            if (accel || brake)
            {
                // Fuel burns 8 per second only while a button is held, so a full tank of 100 lasts
                // 12.5 seconds of input; running dry ends the run.
                fuel -= Time.deltaTime * 8;

                if (fuel < 0)
                {
                    fuel = 0;
                    GameEnd();
                }
            }

            distanceTraveled += offset;
            lastPos = Car.transform.position;


        }


    }

    void Output()
    {
        if (GameMenuState.NGMS.getState() == GameMenuState.State.Normal)
        {
            // Clamps any fuel that addFuel pushed over 100 before showing it as a 0 to 1 slider
            // value.
            if (fuel > 100)
            {
                fuel = 100;
            }
            fuelGauge.value = fuel / 100;
            CoinCount.text = levelScore.ToString();

            // distMem tracks the farthest point reached, so backing up never lowers the shown
            // distance or the saved record.
            if (distMem < distanceTraveled)
            {
                distMem = distanceTraveled;
            }

            // Passing the target sets checkpoint, which makes GameEnd report a win, and moves the
            // target on with the same steps as Start.
            if (distanceTraveled > targetDistance)
            {
                checkpoint = true;
                while (distanceTraveled >= targetDistance)
                {

                    if (targetDistance <= 150)
                    {
                        targetDistance += 100;

                    }
                    else if (targetDistance < 1000)
                    {
                        targetDistance += 250;

                    }
                    else if (targetDistance < 10000)
                    {
                        targetDistance += 1000;

                    }
                    else if (targetDistance < 25000)
                    {
                        targetDistance += 15000;

                    }
                    else if (targetDistance < 100000)
                    {
                        targetDistance += 25000;

                    }
                    else
                    {
                        targetDistance *= 10;


                    }

                }

            }

            int distInt = (int)distMem;
            int targetInt = (int)targetDistance;
            string output = distInt.ToString();

            // Both numbers are floored and shortened, so 2750 shows as 2K and 1500000 as 1M;
            // values under 1000 show as whole integers.
            if (distMem >= 1000000)
            {
                distInt = Mathf.FloorToInt(distMem / 1000000);
                output = distInt.ToString() + "M";
            }
            else if (distMem >= 1000)
            {
                distInt = Mathf.FloorToInt(distMem / 1000);
                output = distInt.ToString() + "K";
            }

            string targetString = targetInt.ToString();
            if (targetDistance >= 1000000)
            {
                targetInt = Mathf.FloorToInt(targetDistance / 1000000);
                targetString = targetInt.ToString() + "M";
            }
            else if (targetDistance >= 1000)
            {
                targetInt = Mathf.FloorToInt(targetDistance / 1000);
                targetString = targetInt.ToString() + "K";
            }

            distanceText.text = output + "/" + targetString;

        }

    }

    void TrackProgress()
    {
        // eulerAngles wrap at 0 and 360, so a change of 300 or more either way is treated as a
        // wrap and corrected by 360: going from 359 to 1 gives 358 and becomes -2.
        deltaRotation = currentRotation - Car.transform.eulerAngles.z;
        currentRotation = Car.transform.eulerAngles.z;

        if (deltaRotation >= 300)
        {
            deltaRotation -= 360;
        }
        if (deltaRotation <= -300)
        {
            deltaRotation += 360;
        }

        WindupRotation += deltaRotation;

        // Positive whole turns are scored as flips and negative ones as backflips when both wheels
        // are down.
        flips = WindupRotation / 360;

        // With one wheel down, any airtime run ends; airtime over 10 pays double its length here
        // (15 gives 30). Then the x travel adds to the wheelie length.
        if ((contactBack && !contactFront) || (!contactBack && contactFront))
        {
            if (airtime != 0)
            {
                airTotal += airtime;
                if (airtime > 10)
                {
                    levelScore += (int)(airtime * 2);
                    ComboMessage((int)(airtime * 2), "Airtime");
                }
                airtime = 0;
                // A zero oldPos means "start measuring from the current position", which the next
                // check picks up.
                oldPos = Vector3.zero;
            }

            if (oldPos == Vector3.zero)
            {
                oldPos = Car.transform.position;
            }

            var offset = Car.transform.position.x - oldPos.x;
            wheelie += offset;
            oldPos = Car.transform.position;

        }

        // With both wheels off the ground, any wheelie ends, paying its full length if over 10.
        // Then the x travel adds to airtime.
        if (contactBack == false && contactFront == false)
        {
            if (wheelie != 0)
            {
                wheelieTotal += wheelie;
                if (wheelie > 10)
                {
                    levelScore += (int)(wheelie);
                    ComboMessage((int)wheelie, "Wheelie");
                }
                wheelie = 0;
                oldPos = Vector3.zero;
            }

            if (oldPos == Vector3.zero)
            {
                oldPos = Car.transform.position;
            }

            var offset = Car.transform.position.x - oldPos.x;
            airtime += offset;
            oldPos = Car.transform.position;

        }

        // With both wheels down, airtime pays half and wheelies a quarter, only past 10: airtime
        // 30 gives 15, and a wheelie of 40 gives 10.
        if (contactBack && contactFront)
        {
            if (airtime != 0)
            {
                airTotal += airtime;
                if (airtime > 10)
                {
                    levelScore += (int)(airtime / 2);
                    ComboMessage((int)(airtime / 2), "Airtime");
                }
                airtime = 0;
            }
            if (wheelie != 0)
            {
                wheelieTotal += wheelie;
                if (wheelie > 10)
                {
                    levelScore += (int)(wheelie / 4);
                    ComboMessage((int)(wheelie / 4), "Wheelie");
                }
                wheelie = 0;
            }

            // The cast truncates toward zero, so 1.9 counts as 1 and -2.3 as -2. A turn smaller
            // than one full turn is not cleared and carries into the next jump.
            if (((int)flips) != 0)
            {
                if (((int)flips) > 0)
                {
                    // The score adds 100 per turn, but the message shows turns squared × 100, so 2
                    // flips add 200 while showing +400.
                    levelScore += (int)flips * 100;
                    frontflips += 1;
                    if (flips > 1)
                    {
                        ComboMessage(((int)flips) * ((int)flips) * 100, "Flip x" + ((int)flips).ToString());
                    }
                    else
                    {
                        ComboMessage(((int)flips) * ((int)flips) * 100, "Flip");
                    }

                    flips = 0;
                    WindupRotation = 0;
                }
                else
                {
                    levelScore += (int)(-flips) * 100;
                    backflips += 1;
                    if (-flips > 1)
                    {
                        ComboMessage((int)(-flips) * (int)(-flips) * 100, "Backflip x" + ((int)(-flips)).ToString());
                    }
                    else
                    {
                        ComboMessage((int)(-flips) * (int)(-flips) * 100, "Backflip");
                    }
                    flips = 0;
                    WindupRotation = 0;
                }

                flips = 0;
            }

            // Clears the measuring start so the next wheelie or airtime begins where the car lifts
            // a wheel.
            oldPos = Vector3.zero;

        }


    }

    void ComboMessage(int coins, string name)
    {
        // Shows the bonus at full alpha; Update then fades it out.
        Combo.text = "+" + coins.ToString() + " " + name;
        Color tempColor = Combo.color;
        tempColor.a = 1;
        Combo.color = tempColor;
    }

    public void GameEnd()
    {
        // dead makes this body run once, even though fuel stays at 0 over later frames.
        if (!dead)
        {
            dead = true;
            // Without a checkpoint, the result is LostWithRecord or Lost depending on distMem
            // against the stored record; passing any checkpoint always counts as Won.
            if (!checkpoint)
            {
                if (distMem > record)
                {
                    RecordLabel.text = "New record: " + Mathf.Floor(distMem).ToString() + "!";
                    GameMenuState.NGMS.ChangeState(GameMenuState.State.LostWithRecord);
                }
                else
                {
                    RecordLabel.text = "Distance: " + Mathf.Floor(distMem).ToString();
                    GameMenuState.NGMS.ChangeState(GameMenuState.State.Lost);
                }
            }
            else
            {
                RecordLabel.text = "New record: " + Mathf.Floor(distMem).ToString() + "!";
                GameMenuState.NGMS.ChangeState(GameMenuState.State.Won);
            }



            PlayerPrefs.SetFloat("TotalAirtime", PlayerPrefs.GetFloat("TotalAirtime", 0) + airTotal);
            PlayerPrefs.SetFloat("TotalWheelie", PlayerPrefs.GetFloat("TotalWheelie", 0) + wheelieTotal);
            PlayerPrefs.SetFloat("TotalDistance", PlayerPrefs.GetFloat("TotalDistance", 0) + distMem);
            PlayerPrefs.SetInt("TotalFlips", PlayerPrefs.GetInt("TotalFlips", 0) + frontflips);
            PlayerPrefs.SetInt("TotalBackFlips", PlayerPrefs.GetInt("TotalBackFlips", 0) + backflips);


            // Distance pays one coin per 25 units, so 1000 adds 40, before levelScore is added to
            // both TotalMoney and Coins.
            levelScore += (int)(distMem / 25);
            PlayerPrefs.SetInt("TotalMoney", PlayerPrefs.GetInt("TotalMoney", 0) + levelScore);

            // The key includes the scene name, so each level keeps its own best distance.
            PlayerPrefs.SetFloat("record" + Application.loadedLevelName,
                Mathf.Max(record, distMem));

            var coins = PlayerPrefs.GetInt("Coins",0);
            PlayerPrefs.SetInt("Coins", coins + levelScore);

        }



    }

    public void AccelBtnDown()
    {
        if (GameMenuState.NGMS.getState() == GameMenuState.State.Normal)
        {
            accel = true;
            // Model 1 always shows sparks while accelerating; model 3 shows them only when the
            // rear wheel touches the ground.
            if (carModel == 1 || carModel == 3)
            {
                if (carModel == 1 || contactBack)
                {

                    Sparks.SetActive(true);
                }
            }

            // dust allows one puff per press and is cleared on button release. accel is set first
            // so Poof sees it.
            if (!dust)
            {
                dust = true;
                Poof();
            }
            audio.pitch = 1.1f;
        }
    }

    public void AccelBtnUp()
    {
        if (GameMenuState.NGMS.getState() == GameMenuState.State.Normal)
        {
            // Either button's release clears dust, so a new press of the other button can puff
            // again.
            dust = false;
            accel = false;
            if (carModel == 1 || carModel == 3)
            {
                if (carModel == 1 || contactBack)
                {
                    Sparks.SetActive(false);
                }
            }
            audio.pitch = 0.9f;
        }
    }

    public void BrakeBtnDown()
    {
        if (GameMenuState.NGMS.getState() == GameMenuState.State.Normal)
        {
            brake = true;
            audio.pitch = 1.1f;
            if (!dust)
            {
                dust = true;
                Poof();
            }
        }

    }

    public void BrakeBtnUp()
    {
        if (GameMenuState.NGMS.getState() == GameMenuState.State.Normal)
        {
            brake = false;
            dust = false;
            audio.pitch = 0.9f;
        }

    }

    /// <summary>
    /// Toggles only between Normal and Paused; end states ignore it.
    /// </summary>
    public void PauseBtn()
    {
        if (GameMenuState.NGMS.getState() == GameMenuState.State.Normal)
        {
            GameMenuState.NGMS.ChangeState(GameMenuState.State.Paused);
        }
        else if (GameMenuState.NGMS.getState() == GameMenuState.State.Paused)
        {
            GameMenuState.NGMS.ChangeState(GameMenuState.State.Normal);
        }
    }

    public void RestartBtn()
    {
        Application.LoadLevel(Application.loadedLevel);
    }

    public void MenuButton()
    {
        Application.LoadLevel("Garage");
    }

    public void addFuel(float percent)
    {
        // No cap is applied here; Output clamps fuel to 100 on the next Normal frame.
        fuel += percent;
    }

    public void addScore(int coin)
    {
        levelScore += coin;
    }

    // Puff of smoke when driving skidding.
    void Poof()
    {
        // Clouds exist only for levels 0 and 1. A puff appears just below a wheel's center, by the
        // collider radius, and only if that wheel touches the ground: the rear wheel for
        // accelerating, the front for braking.
        if (currLvl < 2)
        {
            if (accel)
            {
                if (contactBack)
                {
                    Instantiate(Clouds[currLvl], LowPoint[0].transform.position - new Vector3(0, wBckRad, 0), Clouds[currLvl].transform.rotation);
                }

            }

            if (brake)
            {
                if (contactFront)
                {
                    Instantiate(Clouds[currLvl], LowPoint[1].transform.position - new Vector3(0, wFrRad, 0), Car.transform.rotation);
                }
            }

        }


    }
}
