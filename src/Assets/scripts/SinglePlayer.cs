using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using UnityEngine.Advertisements;
using UnityEngine.SocialPlatforms.GameCenter;
using UnityEngine.SceneManagement;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class SinglePlayer : MonoBehaviour {
    public bool practiceMode = true;
    private bool powerMeterStarted, isBallMoving, increasePowerBar = true, isFast, isTimeSet, isOB, isInHole, isScored, canUseMulligan;
    private float timeSlowing, aimSpeedMultiplier = 2.5f, powerBarSpeed = 20;
    public float velocityMag;
    private float currentTime, power;
    public int currentHole;
    private int rotateInt;
    private int totalScore, holeScore, aces, rounds, mulliganStrokes;
    public GameObject[] aimBalls, holeStarts, holeTargets, cameraPaths;
    private GameObject[] scoretexts;
    public GameObject camPos, arrowPanel, practicePanel, mainPanel, roundCompletePanel, homePanel, scorecard, obText, aceText, muteMusic, course1, singlePlayer;
    private Vector3 lastPos, beforeLastPos;
    public Vector3 ballRotation;
    public Canvas canvasMenu, canvasGame;
    public Image powerBar;
    public Camera cam1, cam2, cam3, menuCam;
    public AudioClip hitSound, inHoleSound, splash, Music;
    private AudioSource audioSource;
    public Text scoreText, holeText, totalScoreText;
    public Texture concrete;
    public Sprite[] scorecardSprite;
    private string achievementHoleInOne = "ACHIEVEMENT_HOLE_IN_ONE_ID";
    private string achievementFirstRound = "ACHIEVEMENT_FIRST_ROUND_ID";
    private string achievement10Aces = "ACHIEVEMENT_10_ACES_ID";
    private string achievement50Aces = "ACHIEVEMENT_50_ACES_ID";
    private string achievement100Aces = "ACHIEVEMENT_100_ACES_ID";
    private string achievementComplete10Rounds = "ACHIEVEMENT_COMPLETE_10_ROUNDS_ID";
    private string achievementComplete50Rounds = "ACHIEVEMENT_COMPLETE_50_ROUNDS_ID";
    private string achievementComplete100Rounds = "ACHIEVEMENT_COMPLETE_100_ROUNDS_ID";
    private string leaderboardHighScoresCourse1 = "LEADERBOARD_HIGH_SCORES_COURSE_1_ID";
    private string leaderboardHighScoresCourse2 = "LEADERBOARD_HIGH_SCORES_COURSE_2_ID";
    private string leaderboardHighScoresCourse3 = "LEADERBOARD_HIGH_SCORES_COURSE_3_ID";
    private string leaderboardHighScoresCourse4 = "LEADERBOARD_HIGH_SCORES_COURSE_4_ID";
    private string leaderboardAces = "LEADERBOARD_ACES_ID";
    private string leaderboardCompleteRounds = "LEADERBOARD_COMPLETE_ROUNDS_ID";
    // Use this for initialization
    void Start () {
        if (PlayerPrefs.GetInt("muted", 0) == 0) {
            GetComponent<AudioSource>().mute = false;
            muteMusic.gameObject.SetActive(false);
        }
        else {
            GetComponent<AudioSource>().mute = true;
            muteMusic.gameObject.SetActive(true);
        }
        // FindGameObjectsWithTag returns no fixed order, so each array is sorted by name and index
        // i means hole i. Names must sort in hole order as plain strings.
        scoretexts = GameObject.FindGameObjectsWithTag("scoretexts").OrderBy(go => go.name).ToArray();
        holeStarts = GameObject.FindGameObjectsWithTag("holeStart1").OrderBy(go => go.name).ToArray();
        holeTargets = GameObject.FindGameObjectsWithTag("holeTarget1").OrderBy(go => go.name).ToArray();
        cameraPaths = GameObject.FindGameObjectsWithTag("CameraPath").OrderBy(go => go.name).ToArray();
        foreach (var path in cameraPaths) {
            path.SetActive(false);
        }
        // One entry per layer; 0 keeps the camera's far clip plane. Only layers 8 and 9 are culled
        // early, at 250 and 300 units.
        float[] layerCullDistance = new float[32];
        layerCullDistance[8] = 250f;
        layerCullDistance[9] = 300f;
        cam1.layerCullDistances = layerCullDistance;
        cam2.layerCullDistances = layerCullDistance;
        cam3.layerCullDistances = layerCullDistance;
        audioSource = gameObject.GetComponent<AudioSource>();
        // The saved scorecard index selects the sprite and must be within scorecardSprite; it
        // defaults to 0.
        scorecard.GetComponent<Image>().sprite = scorecardSprite[PlayerPrefs.GetInt("scorecard")];
        scorecard.SetActive(false);
        // Places the ball on hole currentHole, which is 0 unless set in the inspector, before aces
        // and rounds are loaded.
        NextHole();
        aces = PlayerPrefs.GetInt("aces", 0);
        rounds = PlayerPrefs.GetInt("rounds", 0);
    }

    //if ball is moving, check how fast ball is moving to determine when to stop moving
    void LateUpdate () {
        if (isBallMoving) {
            CheckSpeed();
        }

        //increase/decrease the power bar while the meter is running
        else if (powerMeterStarted) {
            // The power bar bounces between 0 and 100 at 20 per second, so one sweep from empty to
            // full takes 5 seconds.
            if (increasePowerBar && power < 100)
            {
                power += powerBarSpeed * Time.deltaTime;
            }
            else if (increasePowerBar && power >= 100)
            {
                increasePowerBar = false;
            }
            else if (!increasePowerBar && power > 0)
            {
                power -= powerBarSpeed * Time.deltaTime;
            }
            else if (!increasePowerBar && power <= 0)
            {
                increasePowerBar = true;
            }
        }
        //rotate the ball, camera, and keep camera focused on the ball
        transform.Rotate(0, rotateInt * aimSpeedMultiplier, 0);
        camPos.transform.Rotate(0, rotateInt * aimSpeedMultiplier, 0);
        camPos.transform.position = gameObject.transform.position;

        //increase how fast user can rotate camera over time while holding
        if (rotateInt != 0)
        {
            if (aimSpeedMultiplier <= 3.5)
            {
                aimSpeedMultiplier += .04f;
            }
        }
        else
        {
            // Releasing the aim control resets turn speed to 0. Holding it adds .04 per frame up
            // to just over 3.5, about 88 frames of holding.
            aimSpeedMultiplier = 0;
        }

        // Maps power 0–100 onto fillAmount 0–1.
        powerBar.fillAmount = power / 100;
        scoreText.text = "" + holeScore;
        holeText.text = "" + (currentHole + 1);
    }

    //see how fast the ball is currently moving. less than 0.15 magnitude to prevent ball moving forever
    public void CheckSpeed () {
        velocityMag = GetComponent<Rigidbody>().velocity.magnitude;
        
        //if ball is moving fast, increase drag
        if (velocityMag > 1.5f && !isOB) {
            isTimeSet = false;
            isFast = true;

            //previous problem: ball was using hard drag of 1.2 causing problems on slopes

            //this is sapped force to use on slopes
            GetComponent<Rigidbody>().drag = .05f;

            //this is sapped force to use on flat surfaces
            GetComponent<Rigidbody>().angularDrag = 1;

            //enable rotation again
            GetComponent<Rigidbody>().freezeRotation = false;
        }

        //if the ball is moving 1 to 1.5 drag, and was moving fast, increase drag over time
        else if (velocityMag > 1 && velocityMag <= 1.5f && isFast && !isOB) {
            //this is sapped force to use on slopes
            GetComponent<Rigidbody>().drag = 1.55f - velocityMag;

            //this is sapped force to use on flat surfaces
            GetComponent<Rigidbody>().angularDrag = 1;

            //enable rotation again
            GetComponent<Rigidbody>().freezeRotation = false;
        }
        //when ball is at low velocity, wait 1 second before allowing ball to stop moving
        else if (velocityMag <= 1 && !isTimeSet && !isOB) {
            // The first frame at or below speed 1 stamps the time. Going fast again clears
            // isTimeSet, so the one-second wait restarts.
            timeSlowing = Time.time;
            isTimeSet = true;
        }
        //once 1 second has passed, increase drag rapidly
        else if (velocityMag <= 1 && isTimeSet && Time.time - timeSlowing > 1) {
            GetComponent<Rigidbody>().drag = 1.5f;
            GetComponent<Rigidbody>().angularDrag = 2;
            //once ball stops moving
            if (velocityMag <= .15f && !isInHole) {
                //prevent ball rotation
                GetComponent<Rigidbody>().freezeRotation = true;

                //set ball velocity to 0
                GetComponent<Rigidbody>().velocity = Vector3.zero;

                //make ball face direction camera is facing
                transform.eulerAngles = camPos.transform.eulerAngles;
                GUIState(true);
                checkMaterial();
                isBallMoving = false;
                

            }
            //end round if hit over 8 times
            if (holeScore >= 8 && !isInHole && !isOB) {
                holeScore = 8;
                if (currentHole <= 17)
                {
                    scoretexts[currentHole].gameObject.GetComponent<Text>().text = holeScore.ToString();
                }
                StartCoroutine(WaitNextHole(2.5f));
                isBallMoving = false;
                GUIState(true);
            }
        }
    }

    //if ball is not moving, make power meter increase/decrease or hit the ball
    public void powerFunction() {
        // The first press starts the meter and the second hits. Presses are ignored while the ball
        // is moving.
        if (!isBallMoving) {
            //individual power meter logic
            if (powerMeterStarted) {
                powerMeterStarted = false;
                hitBall();
            }
            else {
                powerMeterStarted = true;
            }
        }
    }

    //add force to ball based on power and what direction it's facing
    private void hitBall() {

        //record previous position for mulligan
        beforeLastPos = lastPos;

        //record current position for mulligan
        lastPos = gameObject.transform.position;

        //initial time when ball reached 1 magnitude. Use in check speed
        isTimeSet = false;

        //user starts moving ball fast. Use in Check Speed
        isFast = false;

        //play hit ball sound
        audioSource.PlayOneShot(hitSound, 3);

        //record balls rotation for record keepers
        ballRotation = transform.eulerAngles;

        //enable rotation, so force can be added
        GetComponent<Rigidbody>().freezeRotation = false;

        //add drag for slopes
        GetComponent<Rigidbody>().drag = .05f;

        //add drag for flat surfaces
        GetComponent<Rigidbody>().angularDrag = 1;

        //add force to ball based on what direction camera is facing and power set
        GetComponent<Rigidbody>().AddForce(transform.forward * power * 30);

        //set gui state to not show
        GUIState(false);
        
        //set Check Speed to true
        isBallMoving = true;

        //increase hit count
        holeScore++;

        totalScore++;

        totalScoreText.text = "" + totalScore;

        //set scorecard text
        if (currentHole <= 17)
        {
            scoretexts[currentHole].gameObject.GetComponent<Text>().text = holeScore.ToString();
        }

        //set power to 0, for new hit
        power = 0;
        
        canUseMulligan = true;
    }

    //set rotateInt. Use in Update
    public void setRotateInt(int rotate) {
        rotateInt = rotate;
    }

    //cycle through the cameras
    public void changeCamera() {
        // Cycles cam1, cam2, cam3 and back. The hole's camera path shows only on cam3, and if no
        // camera is active nothing changes.
        if (cam1.gameObject.activeSelf) {
            cam2.gameObject.SetActive(true);
            cam1.gameObject.SetActive(false);
            cameraPaths[currentHole].SetActive(false);
        }
        else if (cam2.gameObject.activeSelf) {
            cam3.gameObject.SetActive(true);
            cam2.gameObject.SetActive(false);
            GUIState(false);
            arrowPanel.SetActive(true);
            cameraPaths[currentHole].SetActive(true);
        }
        else if (cam3.gameObject.activeSelf) {
            cam1.gameObject.SetActive(true);
            cam3.gameObject.SetActive(false);
            GUIState(true);
            cameraPaths[currentHole].SetActive(false);
        }
    }

    //check what material the ball is on, concrete counts as out of bounds
    void checkMaterial() {

        RaycastHit hit;
        Physics.Raycast(transform.position, Vector3.down, out hit);

        int triangle_index = hit.triangleIndex;

        // triangleIndex is only meaningful for a MeshCollider; a missed raycast or any other
        // collider type leaves this null and the check is skipped.
        MeshCollider collider = hit.collider as MeshCollider;
        if (collider != null)
        {
            Mesh mesh = collider.gameObject.GetComponent<MeshFilter>().mesh;

            // triangleIndex indexes the whole mesh, so its three vertex indices are looked up here
            // and then matched against each submesh below to find which material slot the ball
            // rests on.
            int i1 = mesh.triangles[triangle_index * 3 + 0];
            int i2 = mesh.triangles[triangle_index * 3 + 1];
            int i3 = mesh.triangles[triangle_index * 3 + 2];

            int mats = mesh.subMeshCount;
            int material = -1;
            for (int ii = 0; ii < mats; ii++)
            {
                int[] triangles = mesh.GetTriangles(ii);
                for (int j = 0; j < triangles.Length; j += 3)
                {
                    if (triangles[j] == i1 &&
                        triangles[j + 1] == i2 &&
                        triangles[j + 2] == i3)
                    {
                        material = ii;
                        if (collider.gameObject.GetComponent<Renderer>().materials[ii].name == "Concrete (Instance)") {
                            Debug.Log("concrete");
                            // Renderer.materials returns per-object copies whose names end in "
                            // (Instance)", so the concrete material is matched by that suffixed
                            // name.
                            GUIState(false);
                            obText.gameObject.SetActive(true);
                            mulliganStrokes = 2;

                            //make ball roll on concrete for 2 seconds, increase drag afterwards to keep ball from bouncing too much
                            GetComponent<Rigidbody>().drag = 4.5f;
                            GetComponent<Rigidbody>().angularDrag = 1.5f;
                            StartCoroutine(WaitOB(2));
                            isOB = true;

                        }
                        break;
                    }
                }
                if (material != -1)
                {
                    break;
                }
            }
        }
    }

    //check OB and IN HOLE on collisions
    void OnCollisionEnter (Collision collision) {

        //if player hits OB
        if (collision.gameObject.tag == "OB" && !isInHole && !isOB) {
            obText.gameObject.SetActive(true);
            mulliganStrokes = 2;

            //make ball roll for 2 seconds, increase drag afterwards to keep ball from bouncing too much
            GetComponent<Rigidbody>().drag = 4.5f;
            GetComponent<Rigidbody>().angularDrag = 1.5f;
            StartCoroutine(WaitOB(2));
            isOB = true;
        }

        //if player goes into hole
        if (!isInHole && collision.gameObject.tag == "Hole") {
            //play holeInSound
            audioSource.PlayOneShot(inHoleSound, 3);

            //check if not in hole already
            isInHole = true;

            //check for hole in 1
            if (holeScore == 1) {
                aces++;   
                PlayerPrefs.SetInt("aces", aces);
                aceText.SetActive(true);
                if (Menu.menu.signedIn)
                {
                    // A failed report is retried once; the result of the retry is not checked.
                    Social.ReportProgress(achievementHoleInOne, 100.0f, (bool success) => {
                        if (!success)
                            Social.ReportProgress(achievementHoleInOne, 100.0f, (bool success1) => {

                            });

                    });
                    IncreaseAchievement(achievement10Aces);
                    IncreaseAchievement(achievement50Aces);
                    IncreaseAchievement(achievement100Aces);
                }
            }

            //wait before moving to the next hole
            StartCoroutine(WaitNextHole(3.5f));
            
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (!isInHole && other.gameObject.tag == "Water")
        {
            //play splash sound
            audioSource.PlayOneShot(splash, 3);

            if (!isInHole && !isOB)
            {
                obText.gameObject.SetActive(true);
                mulliganStrokes = 2;

                //increase drag to slow the ball before it is reset
                GetComponent<Rigidbody>().drag = 4.5f;
                GetComponent<Rigidbody>().angularDrag = 1.5f;
                StartCoroutine(WaitOB(2));
                isOB = true;
            }
        }
    }
    //set GUI state of game
    private void GUIState(bool state) {
        for (int i = 0; i < aimBalls.Length; i++) {
            aimBalls[i].SetActive(state);
        }
        mainPanel.SetActive(state);
        // The practice panel only ever appears in practice mode; otherwise it is hidden regardless
        // of state.
        if (Menu.menu.practice) {
            practicePanel.SetActive(state);
        }
        else {
            practicePanel.SetActive(false);
        }
    }

    //Set scene for next hole
    public void NextHole() {
        //reset hole score
        holeScore = 0;

        //set ball position and rotation for new hole
        transform.position = holeStarts[currentHole].transform.position;
        transform.rotation = holeStarts[currentHole].transform.rotation;

        //not in hole
        isInHole = false;
        isScored = false;

        //set camera to point at hole
        camPos.transform.rotation = transform.rotation;

        //record last position for mulligans
        lastPos = transform.position;

        //freeze ball rotation, set velocity to 0
        GetComponent<Rigidbody>().velocity = Vector3.zero;
        GetComponent<Rigidbody>().freezeRotation = true;

        //show GUI
        isBallMoving = false;
        aceText.SetActive(false);
        GUIState(true);
        scorecard.SetActive(false);
        canUseMulligan = false;
    }

    //reset scorecards and start at hole 1 of a course
    public void PlayAgain() {
        for (int i = 0; i < scoretexts.Length; i++) {
            // totalScore is cleared inside the loop, so with no score texts it keeps its value.
            scoretexts[i].gameObject.GetComponent<Text>().text = string.Empty;
            totalScore = 0;
        }
        roundCompletePanel.SetActive(false);
        // ShowScorecard toggles the card rather than simply showing it.
        ShowScorecard();
        holeScore = 0;
        currentHole = 0;
        NextHole();
    }

    //once round complete, ask user if they want to play again
    public void RoundComplete() {
        GUIState(false);
        // rounds is incremented and saved before SubmitScores, so the leaderboard receives the
        // updated count.
        rounds++;
        PlayerPrefs.SetInt("rounds", rounds);
        ShowAd();
        roundCompletePanel.SetActive(true);
        if (Menu.menu.signedIn)
        {
            SubmitScores();
        }
        canvasGame.planeDistance = 7f;
    }

    //show scorecard, wait, then move to the next hole or end the round
    public IEnumerator WaitNextHole(float seconds) {
        scorecard.SetActive(true);
        canvasGame.planeDistance = 6f;
        yield return new WaitForSeconds(seconds);
        // Every hole but the last advances. After the last, practice loops to hole 0, and
        // otherwise the round ends.
        if (currentHole < holeTargets.Length - 1)
        {
            currentHole++;
            NextHole();
            // Outside practice, an ad is offered when the round reaches hole index 9.
            if (currentHole == 9 && !Menu.menu.practice) {
                ShowAd();
            }
        }
        //last hole end round or start over
        else
        {
            if (!Menu.menu.practice)
            {
                isInHole = true;
                RoundComplete();
            }
            else
            {
                currentHole = 0;
                NextHole();
            }
        }
       

    }

    //wait for ball to stop moving
    public IEnumerator WaitOB(float seconds) {
        yield return new WaitForSeconds(seconds);
        canvasGame.planeDistance = 27f;
        //prevent ball rotation
        GetComponent<Rigidbody>().freezeRotation = true;

        //set ball velocity to 0
        GetComponent<Rigidbody>().velocity = Vector3.zero;

        //make ball face direction camera is facing
        transform.eulerAngles = camPos.transform.eulerAngles;
        isBallMoving = false;
        // Clearing isOB lets OB, water and concrete checks fire again. While it is set they are
        // ignored, so repeated contacts start only one WaitOB.
        isOB = false;
        GUIState(true);

        // The ball goes back to where the last shot was taken, and one penalty stroke is added on
        // top of that shot.
        transform.position = lastPos;
        holeScore++;
        totalScore++;
        totalScoreText.text = "" + totalScore;
        if (currentHole <= 17) {
            scoretexts[currentHole].gameObject.GetComponent<Text>().text = holeScore.ToString();
        }

        //end round if hit over 8 times
        if (holeScore >= 8) {
            holeScore = 8;
            if (currentHole <= 17) {
                scoretexts[currentHole].gameObject.GetComponent<Text>().text = holeScore.ToString();
            }
            StartCoroutine(WaitNextHole(2.5f));
            isBallMoving = false;
            GUIState(true);
        }

        obText.SetActive(false);
    }

    //return to main menu
    public void Home() {
        homePanel.SetActive(true);
        canvasGame.planeDistance = 23f;
    }

    //restart the current hole
    public void RestartHole() {
        // WaitNextHole adds one to currentHole before loading, so stepping back one here reloads
        // the same hole. Hole 0 wraps to 17 instead.
        currentHole = currentHole - 1;
        if (currentHole == -1) {
            currentHole = 17;
        }
        holeScore = 0;
        totalScore = 0;
        StartCoroutine(WaitNextHole(.01f));
    }

    public void next() {
        holeScore = 0;
        totalScore = 0;
        // No offset here, so WaitNextHole's increment advances one hole. The score is cleared as
        // in the other jumps.
        StartCoroutine(WaitNextHole(.01f));
    }

    public void PreviousHole() {
        // Stepping back two offsets WaitNextHole's increment to land on the previous hole; -2 and
        // -1 wrap to 16 and 17.
        currentHole = currentHole - 2;
        if (currentHole == -2) {
            currentHole = 16;
        } else if (currentHole == -1) {
            currentHole = 17;
        }
        holeScore = 0;
        totalScore = 0;
        StartCoroutine(WaitNextHole(.01f));
    }

    public void ShowScorecard() {
        scorecard.SetActive(!scorecard.activeSelf);
        canvasGame.planeDistance = 2f;
    }

    public void Rate()
    {
        Application.OpenURL("market://details?id=com.example.minigolf2");
    }

    public void IncreaseAchievement(string achievement)
    {
        GooglePlayGames.PlayGamesPlatform.Instance.IncrementAchievement(achievement, 1, (bool success) =>
        {
                    if (!success)
                        GooglePlayGames.PlayGamesPlatform.Instance.IncrementAchievement(achievement, 1, (bool success1) =>
                        {

                        });
        });
    }

    public void submitLeaderboard(int value, string leaderboard)
    {
        Social.ReportScore(value, leaderboard, (bool success) =>
        {
                    if (!success)
                        Social.ReportScore(value, leaderboard, (bool success1) =>
                        {

                        });
        });
    }

    public void ShowAd()
    {
        // Skipped when ads have been removed or none is ready.
        if (PlayerPrefs.GetInt("removeAds", 0) == 0 && Advertisement.IsReady())
            Advertisement.Show();
    }

    public void SubmitScores()
    {
        
        submitLeaderboard(aces, leaderboardAces);
        submitLeaderboard(rounds, leaderboardCompleteRounds);
        // The course leaderboard is chosen by the saved scorecard index 0–3; any other value
        // submits no course score.
        if (PlayerPrefs.GetInt("scorecard") == 0)
            submitLeaderboard(totalScore, leaderboardHighScoresCourse1);
        else if (PlayerPrefs.GetInt("scorecard") == 1)
            submitLeaderboard(totalScore, leaderboardHighScoresCourse2);
        else if (PlayerPrefs.GetInt("scorecard") == 2)
            submitLeaderboard(totalScore, leaderboardHighScoresCourse3);
        else if (PlayerPrefs.GetInt("scorecard") == 3)
            submitLeaderboard(totalScore, leaderboardHighScoresCourse4);
        
        //achievements
        IncreaseAchievement(achievementComplete10Rounds);
        IncreaseAchievement(achievementComplete50Rounds);
        IncreaseAchievement(achievementComplete100Rounds);
        Social.ReportProgress(achievementFirstRound, 100.0f, (bool success) =>
        {
            if (!success) 
                Social.ReportProgress(achievementFirstRound, 100.0f, (bool success1) =>
                {
                    
                });
                
        });
        
    }

    public void Mute()
    {
        if (PlayerPrefs.GetInt("muted", 0) == 0) {
            // The mute choice is saved so Start restores it in later sessions.
            PlayerPrefs.SetInt("muted", 1);
            GetComponent<AudioSource>().mute = true;
            muteMusic.SetActive(true);
        }
        else {
            PlayerPrefs.SetInt("muted", 0);
            GetComponent<AudioSource>().mute = false;
            muteMusic.SetActive(false);
        }
        canvasGame.planeDistance = 3f;
    }

    public void Yes()
    {
        
        SceneManager.LoadScene(0);
        canvasGame.planeDistance = 4f;
    }

    public void No()
    {
        homePanel.SetActive(false);
        canvasGame.planeDistance = 5f;
    }
}
