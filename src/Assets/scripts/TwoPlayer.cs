/*
 * Runs a two-ball minigolf round in which the two players take turns on the same holes. A first
 * button press starts a power meter that swings between 0 and 100, and a second press launches the
 * current ball. LateUpdate then feeds CheckSpeed, which brakes the ball in stages until it stops;
 * checkMaterial and checkCurrentBall then decide who shoots next. Hazard hits start WaitOB, which
 * returns the ball to its pre-shot spot with a one-stroke penalty. When both balls have scored,
 * WaitNextHole advances currentHole and NextHole resets both balls' ballAttributes flags.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class TwoPlayer : MonoBehaviour
{
    /// <summary>
    /// Set in Start so that other scripts can reach this instance.
    /// </summary>
    public static TwoPlayer twoPlayer;

    bool powerMeterStarted = false;
    bool increasePowerBar = true;
    public bool isBallMoving = false;
    bool isFast = false;
    public bool isTimeSet = false;
    /// <summary>
    /// Read live from the current ball, so it always follows whichever ball currentPlayerGo points
    /// at.
    /// </summary>
    bool isOB => currentPlayerGo.GetComponent<ballAttributes>().isOB;
    bool isInHole = false;
    bool isScored = false;
    bool canUseMulligan = false;
    bool bothScored = false;
    public bool player1maxed;
    public bool player2maxed;


    /// <summary>
    /// Time.time when the ball first slowed to 1 or below; CheckSpeed waits one second past this
    /// before it applies heavy braking.
    /// </summary>
    float timeSlowing = 0;
    public float velocityMag;
    public bool practiceMode = true;

    float currentTime;
    float power = 0;
    /// <summary>
    /// Ramps up by 0.04 per frame while turning and drops to 0 on release, so each turn starts
    /// slowly and speeds up.
    /// </summary>
    float aimSpeedMultiplier = 2f;
    /// <summary>
    /// Power units per second, so the meter takes 100 / 20 = 5 seconds to go from empty to full.
    /// </summary>
    float powerBarSpeed = 20f;
    float distance1;
    float distance2;

    /// <summary>
    /// Index 0 or 1 into players and aimBalls.
    /// </summary>
    public int currentPlayer = 0;
    /// <summary>
    /// Chosen in checkCurrentBall by the lower hole score; on a tie it keeps its previous value,
    /// which starts at 0.
    /// </summary>
    int startingPlayer;
    public int currentHole = 0;
    /// <summary>
    /// Set by setRotateInt; its sign and size scale the yaw step applied to the ball and the camera
    /// pivot each frame.
    /// </summary>
    int rotateInt = 0;
    int[] totalScore;
    int[] holeScore;

    public Collision collision1;
    public Collider collider1;
    public GameObject[] aimBalls;
    public GameObject[] holeStarts;
    public GameObject[] holeTargets;
    public GameObject[] cameraPaths;
    /// <summary>
    /// One Text per hole, sorted by name and indexed by currentHole.
    /// </summary>
    GameObject[] scoretexts1;
    GameObject[] scoretexts2;
    public GameObject camPos;
    public GameObject arrowPanel;
    public GameObject mainPanel;
    public GameObject roundCompletePanel;
    public GameObject homePanel;
    public GameObject scorecard;
    public GameObject obText;
    public GameObject aceText;
    public GameObject muteMusic;
    public GameObject course1;
    /// <summary>
    /// The two balls; each carries a ballAttributes with its scores and flags.
    /// </summary>
    public GameObject[] players;
    GameObject currentPlayerGo;
  
    /// <summary>
    /// Where the current shot was taken from; WaitOB puts the ball back here.
    /// </summary>
    Vector3 lastPos;
    public Vector3 beforeLastPos;
    Vector3 player1Rotation;
    Vector3 player2Rotation;
    public Vector3 ballRotation;   
  

    public Canvas canvasMenu;
    public Canvas canvasGame;
    public Image powerBar;
    public Camera cam1;
    public Camera cam2;
    public Camera cam3;
    public Camera menuCam;

    public AudioClip hitSound;
    public AudioClip inHoleSound;
    public AudioClip splash;
    public AudioClip Music;
    public AudioSource audioSource;

    public Text scoreText;
    public Text holeText;
    public Text totalScoreText1;
    public Text totalScoreText2;

    public Texture concrete;

    public Sprite[] scorecardSprite;

    /// <summary>
    /// Parking spot for balls that are not in play or have reached the stroke cap.
    /// </summary>
    public GameObject temp;

    // Use this for initialization
    void Start()
    {
        // Assigned before checkCurrentBall runs, so the static reference is ready as soon as play
        // starts.
        twoPlayer = this;

        // A "muted" value of 0 means sound is on; muteMusic is the muted indicator and is shown
        // only when muted.
        if (PlayerPrefs.GetInt("muted") == 0)
        {
            GetComponent<AudioSource>().mute = false;
            muteMusic.gameObject.SetActive(false);
        }
        else
        {
            GetComponent<AudioSource>().mute = true;
            muteMusic.gameObject.SetActive(true);
        }

        //order of elements in array determined by object name
        scoretexts1 = GameObject.FindGameObjectsWithTag("scoretexts").OrderBy(go => go.name).ToArray();
        scoretexts2 = GameObject.FindGameObjectsWithTag("scoretexts2").OrderBy(go => go.name).ToArray();
        // Index i must be hole i, so the object names have to sort in play order.
        holeStarts = GameObject.FindGameObjectsWithTag("holeStart1").OrderBy(go => go.name).ToArray();
        holeTargets = GameObject.FindGameObjectsWithTag("holeTarget1").OrderBy(go => go.name).ToArray();
        cameraPaths = GameObject.FindGameObjectsWithTag("CameraPath").OrderBy(go => go.name).ToArray();

        //disable all camera paths first
        foreach (GameObject camPath in cameraPaths)
        {
            camPath.SetActive(false);
        }

        //setting layer cull distances
        float[] distances = new float[32];
        // Objects on layers 8 and 9 are culled beyond 250 and 300 units; the zero entries fall
        // back to each camera's far clip plane.
        distances[8] = 250f;
        distances[9] = 300f;
        cam1.layerCullDistances = distances;
        cam2.layerCullDistances = distances;
        cam3.layerCullDistances = distances;

        //scorecard sprite
        scorecard.GetComponent<Image>().sprite = scorecardSprite[PlayerPrefs.GetInt("scorecard")];

        scorecard.SetActive(false);

        // Neither ball has started a hole yet, so player 0 tees off on hole 0 and currentPlayerGo
        // is set before the first LateUpdate.
        checkCurrentBall();
        canvasGame.planeDistance = 1f;
    }

    /// <summary>
    /// While the ball is moving, LateUpdate hands control to CheckSpeed; while aiming with the
    /// meter running, it moves power up and down. In both cases it then applies aim rotation and
    /// refreshes the bar and the score.
    /// </summary>
    void LateUpdate()
    {
        if (isBallMoving)
        {
            CheckSpeed();
        }
        else if (powerMeterStarted)
        {
            // Power counts up to 100 and then back down to 0. At 60 fps each frame adds 20/60 ≈
            // 0.33, and the last step can pass 100 slightly before the direction flips.
            if (increasePowerBar && power < 100)
            {
                power += powerBarSpeed * Time.deltaTime;
            }
            else if (increasePowerBar && power >= 100)
            {
                increasePowerBar = false;
            }
            else if (increasePowerBar == false && power > 0)
            {
                power -= powerBarSpeed * Time.deltaTime;
            }
            else if (increasePowerBar == false && power <= 0)
            {
                increasePowerBar = true;
            }         
            
        }


        //rotating ball and camera
        currentPlayerGo.transform.Rotate(0, rotateInt * aimSpeedMultiplier, 0);

        // The camera pivot is moved onto the ball every frame, so turning rotates the view around
        // the ball.
        camPos.transform.position = currentPlayerGo.gameObject.transform.position;
        camPos.transform.Rotate(0, rotateInt * aimSpeedMultiplier, 0);

        if(rotateInt != 0)
        {
            // The multiplier stops growing once it passes 3.5, so it tops out a step above that,
            // at about 3.54.
            if(aimSpeedMultiplier <= 3.5f)
            {
                aimSpeedMultiplier += .04f;
            }
        }
        else
        {
            aimSpeedMultiplier = 0;
        }

        // fillAmount takes 0 to 1, so the 0–100 power is scaled down.
        powerBar.fillAmount = power / 100f;

        scoreText.text = currentPlayerGo.GetComponent<ballAttributes>().holeScore.ToString();
    }


    /// <summary>
    /// Braking happens in stages. Above 1.5 the ball rolls freely and is marked fast. Between 1 and
    /// 1.5, and only after it was fast, drag is 1.55 minus the speed: at 1.2 that gives 0.35,
    /// rising as the ball slows. At 1 or below, the time is recorded first. One second later drag
    /// becomes 1.5, and at 0.15 or below the ball is stopped.
    /// </summary>
    public void CheckSpeed()
    {
        velocityMag = currentPlayerGo.GetComponent<Rigidbody>().velocity.magnitude;

        if (velocityMag > 1.5f && !isOB)
        {
            isTimeSet = false;
            isFast = true;

            currentPlayerGo.GetComponent<Rigidbody>().drag = 0.05f;
            currentPlayerGo.GetComponent<Rigidbody>().angularDrag = 1f;
            currentPlayerGo.GetComponent<Rigidbody>().freezeRotation = false;
        }
        else if (velocityMag > 1f && velocityMag <= 1.5f && isFast && !isOB)
        {
            // A soft shot that never goes above 1.5 leaves isFast false, so it skips this band and
            // goes straight to the timed stage.
            currentPlayerGo.GetComponent<Rigidbody>().drag = 1.55f - velocityMag;
            currentPlayerGo.GetComponent<Rigidbody>().angularDrag = 1f;
            currentPlayerGo.GetComponent<Rigidbody>().freezeRotation = false;
        }
        else if (velocityMag <= 1f && isTimeSet == false && !isOB)
        {
            timeSlowing = Time.time;
            isTimeSet = true;
        }
        else if (velocityMag <= 1f && isTimeSet && Time.time - timeSlowing > 1f)
        {
            currentPlayerGo.GetComponent<Rigidbody>().drag = 1.5f;
            currentPlayerGo.GetComponent<Rigidbody>().angularDrag = 2f;

            if (velocityMag <= 0.15f)
            {
                currentPlayerGo.GetComponent<Rigidbody>().freezeRotation = true;
                currentPlayerGo.GetComponent<Rigidbody>().velocity = Vector3.zero;
                // Turns the ball to face where the camera pivot points, so the next aim starts
                // from the current view.
                currentPlayerGo.transform.eulerAngles = camPos.transform.eulerAngles;

                // This is the 8-stroke cap: a ball at 8 or more is parked at temp and counted as
                // scored and in the hole.
                if (players[0].GetComponent<ballAttributes>().holeScore >= 8)
                {
                    player1maxed = true;
                    players[0].transform.position = temp.transform.position;
                    players[0].GetComponent<ballAttributes>().scored = true;
                    players[0].GetComponent<ballAttributes>().isInHole = true;
                }
                if (players[1].GetComponent<ballAttributes>().holeScore >= 8)
                {
                    player2maxed = true;
                    players[1].transform.position = temp.transform.position;
                    players[1].GetComponent<ballAttributes>().scored = true;
                    players[1].GetComponent<ballAttributes>().isInHole = true;
                }

                // The aim UI comes back only if the hole has not just ended for both balls.
                GUIState(!bothScored);
                // checkMaterial runs before checkCurrentBall so that a ball stopping on concrete
                // is flagged OB first; checkCurrentBall then gives the turn back to the OB ball.
                checkMaterial();
                isBallMoving = false;
                checkCurrentBall();
            }
        }
    }
          
    /// <summary>
    /// Refreshes the current hole's scorecard cells for both players and both totals; callers check
    /// currentHole &lt;= 17 before calling.
    /// </summary>
    public void updateScore()
    {

        scoreText.text = currentPlayerGo.GetComponent<ballAttributes>().holeScore.ToString();        
        scoretexts1[currentHole].gameObject.GetComponent<Text>().text = players[0].GetComponent<ballAttributes>().holeScore.ToString();
        scoretexts2[currentHole].gameObject.GetComponent<Text>().text = players[1].GetComponent<ballAttributes>().holeScore.ToString();
        totalScoreText1.text = players[0].GetComponent<ballAttributes>().totalScore.ToString();
        totalScoreText2.text = players[1].GetComponent<ballAttributes>().totalScore.ToString();

        canvasGame.planeDistance = 2f;
    }

    //called by the power on/off buttons
    public void powerFunction()
    {
        // The first press records the start position and starts the meter; the second press stops
        // the meter and shoots. Presses while a ball is moving are ignored.
        if (isBallMoving == false)
        {
            if (powerMeterStarted)
            {
                powerMeterStarted = false;
                currentPlayerGo.GetComponent<Rigidbody>().drag = .05f;

                if (currentPlayer == 0)
                {
                    player1Rotation = currentPlayerGo.transform.eulerAngles;
                }
                else if (currentPlayer == 1)
                {
                    player2Rotation = currentPlayerGo.transform.eulerAngles;
                }
                hitBall();
            }
            else
            {
                lastPos = currentPlayerGo.gameObject.transform.position;
                powerMeterStarted = true;
            }
        }
    }

    void hitBall()
    {
        // beforeLastPos keeps the previous shot's start before lastPos moves to this shot's
        // position.
        beforeLastPos = lastPos;
        lastPos = currentPlayerGo.gameObject.transform.position;

        // Clears CheckSpeed's staging flags so the new shot starts its braking sequence from
        // scratch.
        isTimeSet = false;
        isFast = false;

        audioSource.PlayOneShot(hitSound, 3f);

        ballRotation = currentPlayerGo.transform.eulerAngles;
        currentPlayerGo.GetComponent<Rigidbody>().freezeRotation = false;
        currentPlayerGo.GetComponent<Rigidbody>().drag = .05f;
        currentPlayerGo.GetComponent<Rigidbody>().angularDrag = 1f;
        // Force is forward × power × 30, so a half-full meter (power 50) pushes with a magnitude
        // of 1500 along the ball's facing.
        currentPlayerGo.GetComponent<Rigidbody>().AddForce(currentPlayerGo.transform.forward * power * 30);


        // Hides the aim ball and the main panel while the ball rolls.
        GUIState(false);
        isBallMoving = true;
        // Counts the stroke in both the hole score and the total before the scorecard is
        // refreshed.
        players[currentPlayer].GetComponent<ballAttributes>().holeScore++;
        players[currentPlayer].GetComponent<ballAttributes>().totalScore++;

        if(currentHole <= 17)
        {
            updateScore();
        }

        // Empties the meter for the next shot and enables canUseMulligan.
        power = 0;
        canUseMulligan = true;
    }

    public void setRotateInt(int rotate)
    {
        rotateInt = rotate;
    }

    public void changeCamera()
    {
        // Switches between cam1 and cam2; if neither is active, nothing changes, and cam3 is never
        // touched.
        if (cam1.gameObject.activeSelf)
        {
            cam2.gameObject.SetActive(true);
            cam1.gameObject.SetActive(false);
        }
        else if (cam2.gameObject.activeSelf)
        {
            cam1.gameObject.SetActive(true);
            cam2.gameObject.SetActive(false);
        }


    }

    //called when the ball stops, checks whether the ball lies on concrete
    private void checkMaterial()
    {
        // Casts straight down from the ball. If nothing is hit, the collider is null and the
        // method does nothing.
        RaycastHit hit;
        Physics.Raycast(currentPlayerGo.transform.position, Vector3.down, out hit);

        // The hit triangle's index is mapped to its three vertex indices. Each submesh's triangle
        // list is then searched for the same triple, and the submesh index found is also the index
        // of the renderer's material. For example, triangleIndex 5 reads triangles[15], [16] and
        // [17].
        int hitTriangleIndex = hit.triangleIndex;
        MeshCollider meshCollider = hit.collider as MeshCollider;

        if (meshCollider != null)
        {
            Mesh mesh = meshCollider.gameObject.GetComponent<MeshFilter>().mesh;

            int vertexIndexA = mesh.triangles[hitTriangleIndex * 3];
            int vertexIndexB = mesh.triangles[hitTriangleIndex * 3 + 1];
            int vertexIndexC = mesh.triangles[hitTriangleIndex * 3 + 2];

            int materialCount = mesh.subMeshCount;

            int materialIndex = -1;

            for (int i = 0; i < materialCount; ++i)
            {
                int[] submesh = mesh.GetTriangles(i);

                for (int j = 0; j < submesh.Length; j += 3)
                {
                    if (submesh[j] == vertexIndexA &&
                        submesh[j + 1] == vertexIndexB &&
                        submesh[j + 2] == vertexIndexC)
                    {
                        materialIndex = i;


                        // Renderer.materials returns instanced materials, whose names carry the "
                        // (Instance)" suffix.
                        if (meshCollider.gameObject.GetComponent<Renderer>().materials[i].name == "Concrete (Instance)")
                        {
                            Debug.Log("concrete");

                            // Concrete is handled like an OB hazard: the UI is hidden, the ball
                            // gets heavy drag and WaitOB applies the penalty after 2 seconds.
                            GUIState(false);
                            obText.gameObject.SetActive(true);
                            currentPlayerGo.GetComponent<Rigidbody>().drag = 4.5f;
                            currentPlayerGo.GetComponent<Rigidbody>().angularDrag = 1.5f;
                            StartCoroutine(WaitOB(2.0f));

                            currentPlayerGo.GetComponent<ballAttributes>().isOB = true;
                        }

                        break;
                    }
                }

                // Stops at the first submesh that contains the triangle.
                if (materialIndex != -1)
                {
                    break;
                }
            }
        }
    }

    //called when the ball collides, checks for out of bounds and the hole
    public void checkCollision(Collision collision)
    {
        // The isOB and isInHole checks mean one roll can set off only one OB penalty, and a holed
        // ball is never penalized.
        if (collision.gameObject.tag == "OB" && currentPlayerGo.GetComponent<ballAttributes>().isInHole == false && currentPlayerGo.GetComponent<ballAttributes>().isOB == false)
        {
            obText.gameObject.SetActive(true);
            currentPlayerGo.GetComponent<Rigidbody>().drag = 4.5f;
            currentPlayerGo.GetComponent<Rigidbody>().angularDrag = 1.5f;
            StartCoroutine(WaitOB(2.0f));

            currentPlayerGo.GetComponent<ballAttributes>().isOB = true;
        }

        //triggered when the ball hits the hole
        if (currentPlayerGo.GetComponent<ballAttributes>().isInHole == false && collision.gameObject.tag == "Hole")
        {
            audioSource.PlayOneShot(inHoleSound, 3f);
            currentPlayerGo.GetComponent<ballAttributes>().isInHole = true;
            currentPlayerGo.GetComponent<ballAttributes>().scored = true;

            // A ball holed on its first stroke shows the ace text.
            if(currentPlayerGo.GetComponent <ballAttributes>().holeScore == 1)
            {
                aceText.SetActive(true);
            }

            //check hole IF the other ball has not scored, o.w. just let the round carry on
            if (!bothScored)
            {
                checkCurrentBall();
            }
        }


    }

    public void checkTriggerEnter(Collider other)
    {
        // The splash sound plays on every water entry, but the OB penalty starts only if the ball
        // is not already OB.
        if (currentPlayerGo.GetComponent<ballAttributes>().isInHole == false && other.gameObject.tag == "Water")
        {
            audioSource.PlayOneShot(splash, 3f);
            if (currentPlayerGo.GetComponent<ballAttributes>().isInHole == false && currentPlayerGo.GetComponent<ballAttributes>().isOB == false)
            {
                obText.gameObject.SetActive(true);
                currentPlayerGo.GetComponent<Rigidbody>().drag = 4.5f;
                currentPlayerGo.GetComponent<Rigidbody>().angularDrag = 1.5f;
                StartCoroutine(WaitOB(2.0f));

                currentPlayerGo.GetComponent<ballAttributes>().isOB = true;
            }
        }
    }

    //change the state between aiming and hitting the ball
    public void GUIState(bool state)
    {
        // Only the current player's aim ball is toggled; the other one is left as it is.
        aimBalls[currentPlayer].SetActive(state);
        mainPanel.SetActive(state);       
    }


    //called when starting a new hole
    public void NextHole()
    {
        //moving both balls out of the way
        players[0].transform.position = temp.transform.position;
        // Gravity is turned off so that both parked balls stay at temp.
        players[0].GetComponent<Rigidbody>().useGravity = false;
        players[1].transform.position = temp.transform.position;
        players[1].GetComponent<Rigidbody>().useGravity = false;

        //turning on collisions again
        players[0].GetComponent<SphereCollider>().enabled = true;
        players[1].GetComponent<SphereCollider>().enabled = true;

        //reactivating the starting ball and moving it to startpad
        players[startingPlayer].GetComponent<Rigidbody>().isKinematic = false;     
        // Uses holeStarts[currentHole], so currentHole must already point at the new hole.
        players[startingPlayer].transform.position = holeStarts[currentHole].transform.position;
        players[startingPlayer].transform.rotation = holeStarts[currentHole].transform.rotation;
        players[startingPlayer].GetComponent<Rigidbody>().useGravity = true;

        holeText.text = (currentHole + 1).ToString();
        currentPlayer = startingPlayer;
        currentPlayerGo = players[startingPlayer];
        beforeLastPos = lastPos;

        aimBalls[currentPlayer].SetActive(true);        
        player1maxed = false;
        player2maxed = false;

        GUIState(true);

        //hide the scorecard whenever next hole is pressed
        scorecard.SetActive(false);

        //resetting the values used to check balls etc
        players[0].GetComponent<ballAttributes>().isInHole = false;
        players[0].GetComponent<ballAttributes>().scored = false;
        players[0].GetComponent<ballAttributes>().isOB = false;
        // Only the starting player is then marked as started. The other ball stays parked until
        // checkCurrentBall tees it off after the first shot stops.
        players[0].GetComponent<ballAttributes>().startedHole = false;
        players[1].GetComponent<ballAttributes>().isInHole = false;
        players[1].GetComponent<ballAttributes>().scored = false;
        players[1].GetComponent<ballAttributes>().isOB = false;
        players[1].GetComponent<ballAttributes>().startedHole = false;

        currentPlayerGo.GetComponent<ballAttributes>().startedHole = true;

        //resetting hole score
        players[0].GetComponent<ballAttributes>().holeScore = 0;
        players[1].GetComponent<ballAttributes>().holeScore = 0;

        // Lines the camera pivot up with the tee's facing.
        camPos.transform.rotation = players[startingPlayer].transform.rotation;
        aceText.SetActive(false);
    }

    //reset total score and position, reset holes
    public void PlayAgain()
    {

        //set all scorecard texts to empty and set total score back to 0
        for (int i = 0; i < scoretexts1.Length; i++)
        {
            scoretexts1[i].gameObject.GetComponent<Text>().text = string.Empty;
            scoretexts2[i].gameObject.GetComponent<Text>().text = string.Empty;

            players[0].GetComponent<ballAttributes>().totalScore = 0;
            players[1].GetComponent<ballAttributes>().totalScore = 0;
        }

        roundCompletePanel.SetActive(false);
        // NextHole hides the scorecard anyway, whatever this toggle does.
        ShowScorecard();
        // Goes back to the first hole. startingPlayer keeps the value from the last hole played.
        currentHole = 0;
        NextHole();
        canvasGame.planeDistance = 3f;
    }


    
    public void RoundComplete()
    {
        // Hides the aim UI, may show an ad and then shows the round-complete panel.
        GUIState(false);
        ShowAd();
        roundCompletePanel.SetActive(true);
        canvasGame.planeDistance = 4f;

    }
   

    /// <summary>
    /// Shows the scorecard for the given number of seconds before moving on; checkCurrentBall
    /// passes 3.
    /// </summary>
    public IEnumerator WaitNextHole(float seconds)
    {
        scorecard.SetActive(true);

        yield return new WaitForSeconds(seconds);

        bothScored = false;

        // The number of holes comes from holeTargets. With 18 targets, finishing index 17 ends the
        // round instead of advancing.
        if (currentHole < holeTargets.Length - 1)
        {
            currentHole++;
            NextHole();

            // An ad may play on reaching index 9, the tenth hole, unless Menu.menu.practice is
            // set.
            if(currentHole == 9 && !Menu.menu.practice)
            {
                ShowAd();
            }
        }
        else
        {
            //mark the current ball as in the hole
            currentPlayerGo.GetComponent<ballAttributes>().isInHole = true;
            RoundComplete();

        }
    }
 
    /// <summary>
    /// Only the ball whose turn it is keeps its collider and a non-kinematic body. The idle ball is
    /// kinematic with its collider off, so the shot passes through it.
    /// </summary>
    void SetPlayerTurn(int i)
    {
        if (i == 0)
        {
            
            players[1].GetComponent<SphereCollider>().enabled = false;
            players[0].GetComponent<SphereCollider>().enabled = true;
            players[1].GetComponent<Rigidbody>().isKinematic = true;
            players[0].GetComponent<Rigidbody>().isKinematic = false;
            aimBalls[0].SetActive(true);
            aimBalls[1].SetActive(false);
        }
        else if (i == 1)
        {
           
            players[1].GetComponent<SphereCollider>().enabled = true;
            players[1].GetComponent<Rigidbody>().isKinematic = false;
            players[0].GetComponent<SphereCollider>().enabled = false;
            players[0].GetComponent<Rigidbody>().isKinematic = true;
            aimBalls[0].SetActive(false);
            aimBalls[1].SetActive(true);

        }

        currentPlayerGo = players[i];
        currentPlayerGo.GetComponent<Rigidbody>().freezeRotation = true;
        currentPlayerGo.GetComponent<Rigidbody>().velocity = Vector3.zero;
        // Uses currentPlayer rather than i; checkCurrentBall, the only caller, passes
        // currentPlayer, so both are the same.
        camPos.transform.position = players[currentPlayer].transform.position;
        camPos.transform.eulerAngles = players[i].transform.eulerAngles;
       
        holeText.text = (currentHole + 1).ToString();
    }

    /// <summary>
    /// Chooses the next shooter in priority order. An OB ball shoots again, then an unstarted ball
    /// tees off. If both have scored, the hole ends; if only one has, the other shoots. After that,
    /// a ball at the cap gives way to the other. Otherwise the ball farther from the target shoots.
    /// </summary>
    void checkCurrentBall()
    {
        distance1 = Vector3.Distance(players[0].transform.position, holeTargets[currentHole].transform.position);
        distance2 = Vector3.Distance(players[1].transform.position, holeTargets[currentHole].transform.position);

        if (players[0].GetComponent<ballAttributes>().isOB)
        {
            currentPlayer = 0;
        }
        else if (players[1].GetComponent<ballAttributes>().isOB)
        {
            currentPlayer = 1;
        }
        //starting a hole
        else if (players[0].GetComponent<ballAttributes>().startedHole == false)
        {
            currentPlayerGo = players[0];
            currentPlayer = 0;
            players[0].GetComponent<ballAttributes>().startedHole = true;
            players[0].GetComponent<ballAttributes>().isInHole = false;
            players[0].GetComponent<ballAttributes>().holeScore = 0;
            players[0].GetComponent<ballAttributes>().scored = false;
            players[0].transform.position = holeStarts[currentHole].transform.position;
            players[0].transform.rotation = holeStarts[currentHole].transform.rotation;
            players[0].GetComponent<Rigidbody>().useGravity = true;
            bothScored = false;

            players[0].GetComponent<Rigidbody>().isKinematic = false;
            currentPlayerGo.GetComponent<ballAttributes>().isOB = false;
        }
        else if (players[1].GetComponent<ballAttributes>().startedHole == false)
        {
            currentPlayerGo = players[1];
            currentPlayer = 1;
            players[1].GetComponent<ballAttributes>().startedHole = true;
            players[1].GetComponent<ballAttributes>().isInHole = false;
            players[1].GetComponent<ballAttributes>().holeScore = 0;
            players[1].GetComponent<ballAttributes>().scored = false;
            players[1].transform.position = holeStarts[currentHole].transform.position;
            players[1].transform.rotation = holeStarts[currentHole].transform.rotation;
            players[1].GetComponent<Rigidbody>().useGravity = true;
            bothScored = false;

            players[1].GetComponent<Rigidbody>().isKinematic = false;
            currentPlayerGo.GetComponent<ballAttributes>().isOB = false;
        }
        else if (players[0].GetComponent<ballAttributes>().scored && players[1].GetComponent<ballAttributes>().scored)
        {
            // Both balls are frozen while the scorecard shows between holes.
            players[0].GetComponent<Rigidbody>().isKinematic = true;
            players[1].GetComponent<Rigidbody>().isKinematic = true;

            // The lower hole score tees off next hole; equal scores keep the previous
            // startingPlayer.
            if(players[0].GetComponent<ballAttributes>().holeScore < players[1].GetComponent<ballAttributes>().holeScore)
            {
                startingPlayer = 0;
            }
            else if(players[0].GetComponent<ballAttributes>().holeScore > players[1].GetComponent<ballAttributes>().holeScore)
            {
                startingPlayer = 1;
            }
            // With bothScored set, CheckSpeed keeps the aim UI hidden and checkCollision skips its
            // re-check until WaitNextHole clears it.
            bothScored = true;

            StartCoroutine(WaitNextHole(3f));
            // The scored flags are cleared at once while the WaitNextHole coroutine keeps waiting
            // on its own.
            players[0].GetComponent<ballAttributes>().scored = false;
            players[1].GetComponent<ballAttributes>().scored = false;
        }
        else if (players[1].GetComponent<ballAttributes>().scored && !players[0].GetComponent<ballAttributes>().scored)
        {
            currentPlayer = 0;
        }
        else if (!players[1].GetComponent<ballAttributes>().scored && players[0].GetComponent<ballAttributes>().scored)
        {
            currentPlayer = 1;
        }
       
        else if(player1maxed)
        {
            currentPlayer = 1;
        }
        else if(player2maxed)
        {
            currentPlayer = 0;
        }
        else if (distance1 <= distance2)
        {
            currentPlayer = 1;
        }
        else
        {
            currentPlayer = 0;
        }


        SetPlayerTurn(currentPlayer);

    }
    
    //wait until ball stops rolling when OB
    public IEnumerator WaitOB(float seconds)
    {
        // The delay lets the heavily dragged ball come to rest before it is moved.
        yield return new WaitForSeconds(seconds);

        //ball is moved back to last position
        currentPlayerGo.GetComponent<Rigidbody>().freezeRotation = true;
        currentPlayerGo.GetComponent<Rigidbody>().velocity = Vector3.zero;
        currentPlayerGo.transform.eulerAngles = camPos.transform.eulerAngles;

        isBallMoving = false;
        currentPlayerGo.GetComponent<ballAttributes>().isOB = false;

        //back to aiming gui
        GUIState(true);

        currentPlayerGo.transform.position = lastPos;
        // The penalty adds one stroke. For example, a third shot into water makes the hole score
        // 4, and the ball goes back to where that third shot was taken.
        currentPlayerGo.GetComponent<ballAttributes>().holeScore++;
        currentPlayerGo.GetComponent<ballAttributes>().totalScore++;

        if(currentHole <= 17)
        {
            updateScore();
        }

        // The penalty can reach the cap: 7 strokes plus the penalty gives 8. The ball is then
        // parked and scored, and checkCurrentBall passes the turn on.
        if (currentPlayerGo.GetComponent<ballAttributes>().holeScore >= 8)
        {
            currentPlayerGo.GetComponent<ballAttributes>().holeScore = 8;
            currentPlayerGo.transform.position = temp.transform.position;
            currentPlayerGo.GetComponent<ballAttributes>().scored = true;
            currentPlayerGo.GetComponent<ballAttributes>().isInHole = true;

            if (currentHole <= 17)
            {
                updateScore();
            }
            checkCurrentBall();
        }

        obText.SetActive(false);
        canvasGame.planeDistance = 5f;
    }

    public void Home()
    {
        // Shows the quit confirmation; Yes and No handle the answer.
        homePanel.SetActive(true);
        canvasGame.planeDistance = 6f;
    }

    public void ShowScorecard()
    {
        // Each call flips the scorecard between shown and hidden.
        scorecard.SetActive(!scorecard.activeSelf);
        canvasGame.planeDistance = 7f;
    }

    public void Rate()
    {
        // Opens the game's store listing.
        Application.OpenURL("market://details?id=com.evtavik.minigolf2");
        canvasGame.planeDistance = 8f;
    }

    public void ShowAd()
    {
        // An ad plays only when the "removeAds" pref is 0 and Unity Ads reports ready; otherwise
        // nothing happens.
        if (PlayerPrefs.GetInt("removeAds") == 0 && Advertisement.IsReady())
        {
            Advertisement.Show();
        }
    }

    public void Mute()
    {

        // Flips the saved "muted" pref and applies it to the AudioSource and the indicator,
        // matching the rule used in Start.
        if (PlayerPrefs.GetInt("muted") == 0)
        {
            PlayerPrefs.SetInt("muted", 1);
            GetComponent<AudioSource>().mute = true;
            muteMusic.SetActive(true);
        }
        else
        {
            PlayerPrefs.SetInt("muted", 0);
            GetComponent<AudioSource>().mute = false;
            muteMusic.SetActive(false);
        }
        canvasGame.planeDistance = 9f;
    }

    public void Yes()
    {
        // Loads the scene with build index 0.
        SceneManager.LoadScene(0);
        canvasGame.planeDistance = 10f;
    }

    public void No()
    {
        homePanel.SetActive(false);
        canvasGame.planeDistance = 11f;
    }
}
