/*
 * Runs one stage of a color-matching ball game: colored bars sit in twelve angular slots around a
 * rotating map, and the ball must hit a bar of its own color. Start builds the first bar set and
 * picks a ball color, then readyGo launches the ball after a blinking countdown. Each matching hit
 * scores, swaps the hit bar for a new one in a free slot, recolors the ball and background, and
 * starts a short cooldown; any other hit, or entering the map trigger, ends the game. Update keeps
 * the bars aligned with the map and rebuilds the bar set at score thresholds, while LateUpdate
 * steers the ball toward a constant speed. Stage, score, level and trophy state pass to
 * GameOverScript through its static fields.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class NewBallScript12 : MonoBehaviour {
    /// <summary>
    /// Size of the single upward force that readyGo applies to launch the ball.
    /// </summary>
    public int ballSpeed = 90;
    public GameObject ballSoundEffect;
    public GameObject ballStartSoundEffect;

    public int countBar;
    public bool flag_start = true;
    public bool flag_levelChange = true;
    public bool flag_response = true;
    public bool isDoubleCollision = false;

    public GameObject barObject_Blue;
    public GameObject barObject_Green;
    public GameObject barObject_Red;
    public GameObject barObject_Yellow;

    public Sprite ball_blue;
    public Sprite ball_green;
    public Sprite ball_red;
    public Sprite ball_yellow;
    public Sprite bg_blue;
    public Sprite bg_green;
    public Sprite bg_red;
    public Sprite bg_yellow;

    public GameObject particlePrefabs;
    public GameObject particleObj;
    public float angle;
    /// <summary>
    /// Degrees per slot. Random.Range(0, 12) picks slots 0–11, so 30 degrees spreads the slots over
    /// a full turn.
    /// </summary>
    public float unit_angle = 30;
    public GameObject mapsetObj;
    /// <summary>
    /// Length of barArray and barAngle. levelSetting resets it for each level (8, 8, 6, 6, 4), and
    /// the loops in Update and levelSetting rely on it matching the arrays.
    /// </summary>
    public int numOfBarMax = 8;
    /// <summary>
    /// Number of bars placed so far. containsValueBool only scans barAngle up to this count, so it
    /// decides which slots count as taken.
    /// </summary>
    public int numOfBar;
    public int numOfColor = 4;
    public int countBar_score;
    public int countLevel_score = 1;
    [System.NonSerialized]
    public static int total_score;
    /// <summary>
    /// Color code of the ball: 1 blue, 2 green, 3 red, 4 yellow, matching the bar tags checked in
    /// OnCollisionEnter2D.
    /// </summary>
    public int currentBallColor;
    /// <summary>
    /// Exclusive upper bound for the ball color roll. A value of 4 gives colors 1–3, and 5 adds
    /// yellow.
    /// </summary>
    public int rangeNum = 4;
    public GameObject[] barArray;
    /// <summary>
    /// Holds each bar's slot index (0–11), not degrees; Update multiplies it by unit_angle.
    /// </summary>
    public float[] barAngle;

    public int[] barColorArray_level1;
    public int[] barColorArray_level2;
    public int[] barColorArray_level3;
    public int[] barColorArray_level4;
    public int[] barColorArray_level5;

    public GUIText guiCount;
    public GUIText guiCountDown;
    /// <summary>
    /// Number of matching hits left before the success text and trophies appear.
    /// </summary>
    public int countDown = 100;
    public int currentBarValue;

    // Rigidbody private variables.
    private float constantSpeed = 1.64f;
    /// <summary>
    /// Scales how fast LateUpdate pulls the velocity toward constantSpeed; larger values correct it
    /// faster.
    /// </summary>
    public float smoothingFactor = 1f;

    // Initialize variables and show go text coroutine.
    IEnumerator Start() {
        // Resets the shared stage and score state that GameOverScript reads, before play begins.
        GameOverScript.currentStage = 2;
        GameOverScript.currentTotalScore = 0;

        guiCount = (GUIText)GameObject.Find("Score_count").GetComponent(typeof(GUIText));
        guiCountDown = (GUIText)GameObject.Find("CountDown").GetComponent(typeof(GUIText));

        // The arrays are sized before generateNewBar fills them, because it writes at index
        // numOfBar.
        barArray = new GameObject[numOfBarMax];
        barAngle = new float[numOfBarMax];
        barColorArray_level1 = new int[8];
        barColorArray_level2 = new int[8];
        barColorArray_level3 = new int[6];
        barColorArray_level4 = new int[6];
        barColorArray_level5 = new int[4];
        barColorArray_level1 = new int[] {1,1,1,2,2,2,3,3};
        // numOfBar starts at 0 here, so each call appends the next bar. Level 1 uses only colors
        // 1–3, which matches the ball colors that rangeNum 4 allows.
        for (int i = 0; i < numOfBarMax; i++)
            generateNewBar(barColorArray_level1[i]);
        generateNewBall();
        // The ball is launched only at the end of readyGo, after the blinking and the one-second
        // "go!".
        yield return StartCoroutine(readyGo()); // Force IEnumerator method to run
    }

    // Display go, start ball and sound.
    public IEnumerator readyGo() {
        GameObject readyGo = GameObject.Find("Ready");

        // Five blinks of 0.4 seconds each take two seconds and leave the text hidden before it is
        // reused for "go!".
        yield return StartCoroutine(blink(readyGo, 5));
        readyGo.guiText.enabled = true;
        readyGo.guiText.fontSize = 100;
        readyGo.guiText.text = "go!";
        yield return new WaitForSeconds(1);
        // A one-time push; after it, LateUpdate holds the speed near constantSpeed.
        rigidbody2D.AddForce(Vector2.up * ballSpeed);
        ballStartSoundEffect.audio.Play();
        readyGo.guiText.enabled = false;
        GameObject.Find("arrow").guiTexture.enabled = false;
    }

    // Update method is called once per frame.
    public void Update() {
        // Update all bar position.
        if (barArray[0] != null) { // If we have no value, don't run this code because it causes an error.
            // Bars are created without a parent, so each frame their z rotation is rebuilt from
            // their slot plus the map's current angle. For example, slot 3 with the map at 45
            // degrees gives 3 * 30 + 45 = 135 degrees.
            for (int i = 0; i < numOfBarMax; i++) {
                float r = barAngle[i] * unit_angle + mapsetObj.transform.rotation.eulerAngles.z;
                Quaternion rot = barArray[i].transform.rotation;

                Vector3 vec = rot.eulerAngles;
                vec.z = r;
                rot.eulerAngles = vec;
                barArray[i].transform.rotation = rot;
            }
        }

        // Shows GameOverScript.currentTotalScore, which OnCollisionEnter2D keeps equal to
        // countBar_score.
        guiCount.text = GameOverScript.currentTotalScore.ToString();
        guiCountDown.text = countDown.ToString();

        // Level design by count.
        if (countBar_score == 10) {
            // Update sees the same score on many frames, so flag_levelChange makes each threshold
            // fire once. levelDesign clears the flag, and a later score (19, 29, 59 or 100) sets
            // it again before the next threshold at 20, 40 or 60.
            if (flag_levelChange)
                levelDesign(2);
        } else if (countBar_score == 19) {
            flag_levelChange = true;
        } else if (countBar_score == 20) {
            if (flag_levelChange)
                levelDesign(3);
        } else if (countBar_score == 29) {
            flag_levelChange = true;
        } else if (countBar_score == 40) {
            if (flag_levelChange)
                levelDesign(4);
        } else if (countBar_score == 59) {
            flag_levelChange = true;
        } else if (countBar_score == 60) {
            if (flag_levelChange)
                levelDesign(5);
        } else if (countBar_score == 100) {
            flag_levelChange = true;
        }
    }

    // LateUpdate is called automatically at the end of every frame.
    public void LateUpdate() {
        // Keep the velocity at a constant speed each frame.
        Vector2 velocity = rigidbody2D.velocity;
        // normalized keeps the direction. For example, a velocity of (3, 4) becomes (0.6, 0.8) *
        // 1.64 = (0.984, 1.312). A zero velocity stays zero, since its normalized value is zero.
        Vector2 maxVelocity = velocity.normalized * constantSpeed;
        // Applies only part of the correction each frame. With deltaTime 0.02 and smoothingFactor
        // 1, the velocity moves 2% of the way to the target.
        rigidbody2D.velocity = Vector2.Lerp(velocity, maxVelocity, Time.deltaTime * smoothingFactor);
    }

    // Blink script when first start.
    public IEnumerator blink(GameObject text, int times) {
        // Each pass shows the text and then hides it for 0.2 seconds each, so the text always ends
        // hidden.
        for (int i = 0; i < times; i++) {
            text.guiText.enabled = true;
            yield return new WaitForSeconds(0.2f);
            text.guiText.enabled = false;
            yield return new WaitForSeconds(0.2f);
        }
    }

    // Level setting when level up.
    public void levelSetting() {
        // Destroys the bars using the old numOfBarMax before it is reassigned. In the reverse
        // order, bars would be left behind when the count shrinks, for example from 8 to 6.
        for (int i = 0; i < numOfBarMax; i++)
            Destroy(barArray[i]);

        // Each branch resets numOfBar to 0 and allocates new arrays, so generateNewBar refills
        // from index 0 and containsValueBool ignores the old angles.
        if (countLevel_score == 1) {
            numOfBarMax = 8;
            numOfBar = 0;
            barArray = new GameObject[numOfBarMax];
            barAngle = new float[numOfBarMax];
            barColorArray_level1 = new int[] {1,1,1,2,2,2,3,3};
            for (int i = 0; i < numOfBarMax; i++)
                generateNewBar(barColorArray_level1[i]);
        } else if (countLevel_score == 2) {
            numOfBarMax = 8;
            numOfBar = 0;
            barArray = new GameObject[numOfBarMax];
            barAngle = new float[numOfBarMax];
            barColorArray_level2 = new int[] {1,1,2,2,3,3,4,4};
            for (int i = 0; i < numOfBarMax; i++)
                generateNewBar(barColorArray_level2[i]);
        } else if (countLevel_score == 3) {
            numOfBarMax = 6;
            numOfBar = 0;
            barArray = new GameObject[numOfBarMax];
            barAngle = new float[numOfBarMax];
            barColorArray_level3 = new int[] {1,2,3,3,4,4};
            for (int i = 0; i < numOfBarMax; i++)
                generateNewBar(barColorArray_level3[i]);
        } else if (countLevel_score == 4) {
            numOfBarMax = 6;
            numOfBar = 0;
            barArray = new GameObject[numOfBarMax];
            barAngle = new float[numOfBarMax];
            barColorArray_level4 = new int[] {1,2,3,3,4,4};
            for (int i = 0; i < numOfBarMax; i++)
                generateNewBar(barColorArray_level4[i]);
        } else if (countLevel_score == 5) {
            numOfBarMax = 4;
            numOfBar = 0;
            barArray = new GameObject[numOfBarMax];
            barAngle = new float[numOfBarMax];
            barColorArray_level5 = new int[] {1,2,3,4};
            for (int i = 0; i < numOfBarMax; i++)
                generateNewBar(barColorArray_level5[i]);
        }
    }

    // Used when level up.
    public void levelDesign(int levelNum) {
        GUIText lvDisplay = (GUIText)GameObject.Find("Level_count").GetComponent(typeof(GUIText));
        GameObject lvUp = GameObject.Find("Level Up");
        // Not awaited, so the Level Up text blinks while play goes on.
        StartCoroutine(blink(lvUp, 2));

        // OnCollisionEnter2D scores a hit only while flag_response is true. It is cleared around
        // the bar rebuild and restored at the end.
        flag_response = false;
        // Every level from 2 up adds yellow balls by setting rangeNum to 5. Any other number
        // changes nothing but the blink.
        switch (levelNum) {
        case 2:
            countLevel_score = 2;
            rangeNum = 5;
            levelSetting();
            flag_levelChange = false;
            lvDisplay.text = countLevel_score.ToString();
            break;
        case 3:
            countLevel_score = 3;
            rangeNum = 5;
            levelSetting();
            flag_levelChange = false;
            lvDisplay.text = countLevel_score.ToString();
            break;
        case 4:
            countLevel_score = 4;
            rangeNum = 5;
            lvDisplay.text = countLevel_score.ToString();
            levelSetting();
            flag_levelChange = false;
            break;
        case 5:
            countLevel_score = 5;
            rangeNum = 5;
            lvDisplay.text = countLevel_score.ToString();
            levelSetting();
            flag_levelChange = false;
            break;
        default:
            break;
        }
        flag_response = true;
    }

    // Checking bar angle value.
    public bool containsValueBool(int random) {
        // Only the first numOfBar entries count. During a replacement, numOfBar still covers every
        // bar, including the one being replaced, so the new bar never takes the old slot.
        for (int i = 0; i < numOfBar; i++) {
            if (barAngle[i] == random)
                return true;
        }
        return false;
    }

    // Generate new bars.
    public void generateNewBar(int barColor) {
        int randValue = 0;

        while (true) {
            // Keeps retrying until it finds a free slot among 0–11.
            randValue = Random.Range(0, 12);

            if (!containsValueBool(randValue)) {
                break;
            }
        }
        // For example, slot 4 gives 120 degrees. The map's current angle is then added, so the bar
        // matches the formula Update uses.
        angle = unit_angle * randValue;
        Quaternion q = Quaternion.Euler(0, 0, angle + mapsetObj.transform.rotation.eulerAngles.z);

        // Color codes 1–3 pick blue, green and red; any other value gives yellow.
        if (barColor == 1)
            barArray[numOfBar] = (GameObject)Instantiate(barObject_Blue, new Vector2(0, 0), q);
        else if (barColor == 2)
            barArray[numOfBar] = (GameObject)Instantiate(barObject_Green, new Vector2(0, 0), q);
        else if (barColor == 3)
            barArray[numOfBar] = (GameObject)Instantiate(barObject_Red, new Vector2(0, 0), q);
        else
            barArray[numOfBar] = (GameObject)Instantiate(barObject_Yellow, new Vector2(0, 0), q);

        barAngle[numOfBar] = randValue;
        // numOfBar is the next free index, so bars are appended in order.
        numOfBar++;
    }

    /// <summary>
    /// Replacement variant: it writes the new bar at index, over the slot of the bar that was hit,
    /// instead of appending. The caller undoes its numOfBar++ after destroying the old bar.
    /// </summary>
    public void generateNewBar(int barColor, int index) {
        int randValue = 0;

        while (true) {
            randValue = Random.Range(0, 12);

            if (!containsValueBool(randValue)) {
                break;
            }
        }
        currentBarValue = randValue;
        angle = unit_angle * randValue;
        Quaternion q = Quaternion.Euler(0, 0, angle + mapsetObj.transform.rotation.eulerAngles.z);

        if (barColor == 1)
            barArray[index] = (GameObject)Instantiate(barObject_Blue, new Vector2(0, 0), q);
        else if (barColor == 2)
            barArray[index] = (GameObject)Instantiate(barObject_Green, new Vector2(0, 0), q);
        else if (barColor == 3)
            barArray[index] = (GameObject)Instantiate(barObject_Red, new Vector2(0, 0), q);
        else
            barArray[index] = (GameObject)Instantiate(barObject_Yellow, new Vector2(0, 0), q);

        barAngle[index] = randValue;
        numOfBar++;
    }

    // Generate new ball method.
    public void generateNewBall() {
        // Random.Range with ints excludes the upper bound, so rangeNum 4 yields 1–3 and rangeNum 5
        // yields 1–4.
        int color = Random.Range(1, rangeNum);

        // The BG object's sprite is switched along with the ball, so both show the same color.
        if (color == 1) {
            ((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).sprite = ball_blue;
            ((SpriteRenderer)GameObject.Find("BG").GetComponent(typeof(SpriteRenderer))).sprite = bg_blue;
        } else if (color == 2) {
            ((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).sprite = ball_green;
            ((SpriteRenderer)GameObject.Find("BG").GetComponent(typeof(SpriteRenderer))).sprite = bg_green;
        } else if (color == 3) {
            ((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).sprite = ball_red;
            ((SpriteRenderer)GameObject.Find("BG").GetComponent(typeof(SpriteRenderer))).sprite = bg_red;
        } else {
            ((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).sprite = ball_yellow;
            ((SpriteRenderer)GameObject.Find("BG").GetComponent(typeof(SpriteRenderer))).sprite = bg_yellow;
        }
        currentBallColor = color;
    }

    // This method is called when a collision begins.
    public IEnumerator OnCollisionEnter2D(Collision2D coll) {
        // During the 0.3-second cooldown set by preventDoubleCollision, every collision is
        // ignored, including ones that would otherwise end the game.
        if (!isDoubleCollision) {
            // A hit counts only when the bar's tag names the ball's current color; anything else
            // falls through to gameOver.
            if (coll.gameObject.tag == "Blue" && currentBallColor == 1
                || coll.gameObject.tag == "Green" && currentBallColor == 2
                || coll.gameObject.tag == "Red" && currentBallColor == 3
                || coll.gameObject.tag == "Yellow" && currentBallColor == 4) {
                // If flag_response is false, even a matching hit ends the game.
                if (flag_response) {
                    // Only one particle effect is kept: the previous one is destroyed before the
                    // next is spawned.
                    Destroy(particleObj);
                    particleObj = (GameObject)Instantiate(particlePrefabs, transform.position, Quaternion.identity);
                    ballSoundEffect.audio.Play();
                    string colorTag = coll.gameObject.tag;

                    int collisionBar = 0;
                    // Finds the slot whose bar is the parent of the collider that was hit. If none
                    // matches, slot 0 is used.
                    for (int i = 0; i < numOfBar; i++) {
                        if (barArray[i].transform == coll.gameObject.transform.parent)
                            collisionBar = i;
                    }
                    countBar_score++;
                    GameOverScript.currentTotalScore = countBar_score;

                    // At 0 or below, the success text and both trophies are shown. Because the
                    // check uses <=, this repeats on every later hit.
                    countDown--;
                    if (countDown <= 0) {
                        guiCountDown.guiText.enabled = false;
                        GameObject.Find("success").guiText.enabled = true;
                        GameObject trophy1 = GameObject.Find("Trophy-0201");
                        trophy1.guiTexture.enabled = true;
                        GameObject trophy2 = GameObject.Find("Trophy-0202");
                        trophy2.guiTexture.enabled = true;
                        GameOverScript.flag_getTrophy = true;
                    }
                    // Converts the tag back to its color code, so the replacement bar has the same
                    // color as the bar that was hit.
                    int barColor = 0;
                    if (colorTag == "Blue")
                        barColor = 1;
                    else if (colorTag == "Green")
                        barColor = 2;
                    else if (colorTag == "Red")
                        barColor = 3;
                    else
                        barColor = 4;

                    generateNewBall();
                    // The replacement is created before the old bar is destroyed, while barAngle
                    // still holds the old slot, so containsValueBool rules that slot out.
                    generateNewBar(barColor, collisionBar);
                    Destroy(coll.transform.parent.gameObject);
                    // Undoes the increment made in generateNewBar(int, int), keeping numOfBar
                    // equal to the bar count.
                    numOfBar--;
                    // Waits out the cooldown; yield break then skips the gameOver call below.
                    yield return StartCoroutine(preventDoubleCollision());
                    yield break; // Break coroutine IEnumerator in C#.
                }
            }
            gameOver();
        }
    }

    // Prevent double collision problem.
    public IEnumerator preventDoubleCollision() {
        // Stays set for 0.3 seconds, during which OnCollisionEnter2D ignores collisions.
        isDoubleCollision = true;
        yield return new WaitForSeconds(0.3f);
        isDoubleCollision = false;
    }

    // Trigger is called when entered inside a game object.
    public void OnTriggerEnter2D(Collider2D coll) {
        // Touching a trigger tagged Map ends the game.
        if (coll.gameObject.tag == "Map")
            gameOver();
    }

    // When game is over.
    public void gameOver() {
        // Passes the reached level to GameOverScript before loading the game-over scene, which
        // ends this one.
        GameOverScript.currentLevel = countLevel_score;
        Application.LoadLevel("3_GameOver");
    }
}
