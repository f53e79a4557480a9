/*
 * Runs one round of a colour-matching bounce game. Bars in up to three colours sit in eight
 * 45-degree slots around a rotating map, and the tinted ball must hit only bars of its own colour.
 * Start builds the level-1 bars and picks a ball colour, then readyGo launches the ball after a
 * countdown. LateUpdate keeps the ball's speed steady, while Update keeps the bars aligned with
 * the map and raises the level at fixed hit counts. Each matching hit scores, swaps the bar for a
 * same-coloured one in another slot and recolours the ball; a wrong colour or touching the map's
 * trigger ends the game. barArray, barAngle and numOfBar are shared by the bar builders and must
 * stay in step.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class NewBallScript8 : MonoBehaviour
{
	public int ballSpeed = 90;
	public GameObject ballSoundEffect;
	public GameObject ballStartSoundEffect;
	public int countBar;
	private bool flag_start = true;
	public bool flag_levelChange = true;
	public bool flag_response = true;
	
	/// <summary>
	/// Set for 0.3 seconds after a scoring hit so the same contact is not counted twice;
	/// OnCollisionEnter2D ignores every collision while it is true.
	/// </summary>
	public bool isDoubleCollision;
	
	public GameObject barObject_Blue;
	public GameObject barObject_Green;
	public GameObject barObject_Red;
	
	public Sprite ball_blue;
	public Sprite ball_green;
	public Sprite ball_red;
	
	public Sprite bg_blue;
	public Sprite bg_green;
	public Sprite bg_red;
	
	public GameObject particlePrefabs;
	public GameObject particleObj;
	
	public float angle;
	/// <summary>
	/// Width of one bar slot in degrees, so slot indices 0 to 7 cover the full circle; slot 3 sits
	/// at 135 degrees plus the map's rotation.
	/// </summary>
	public float unit_angle = 45;
	public GameObject mapsetObj;
	
	/// <summary>
	/// Capacity of barArray and barAngle for the current level; levelSetting sets it to 5, 4 or 3.
	/// </summary>
	public int numOfBarMax = 5;
	/// <summary>
	/// Number of bars placed so far; it is both the next write index for generateNewBar and the
	/// bound that containsValueBool searches.
	/// </summary>
	public int numOfBar;
	
	public int numOfColor = 3;	
	/// <summary>
	/// Matching hits this round; Update compares it with 10, 20, 40 and 60 to raise the level.
	/// </summary>
	public int countBar_score;
	public int countLevel_score = 1;
	static public int total_score;
	
	public int currentBallColor;
	/// <summary>
	/// Exclusive upper bound for Random.Range(1, rangeNum) in generateNewBall: 2 allows only blue,
	/// 3 blue or green, 4 all three colours.
	/// </summary>
	public int rangeNum = 2;
	
	public GameObject[] barArray;
	/// <summary>
	/// Slot index (0 to 7) of each bar, parallel to barArray; Update turns it back into an angle
	/// every frame.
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
	/// Matching hits still needed for the trophy; each hit decrements it, and reaching zero shows
	/// the success text.
	/// </summary>
	public int countDown = 100;
	public int collisionBar;

	/// <summary>
	/// Speed that LateUpdate steers the ball toward, whatever force launched it.
	/// </summary>
	private float constantSpeed = 1.64f;
	public float smoothingFactor = 1.0f;
	
	public IEnumerator Start()
	{
		// Resets the stage and score shared through GameOverScript before the round begins.
		GameOverScript.currentStage = 0;
		GameOverScript.currentTotalScore = 0;
		
		guiCount = (GUIText)GameObject.Find("Score_count").GetComponent(typeof(GUIText));
		guiCountDown = (GUIText)GameObject.Find("CountDown").GetComponent(typeof(GUIText));

		barArray = new GameObject[numOfBarMax];
		barAngle = new float[numOfBarMax];
		
		barColorArray_level1 = new int[5];
		barColorArray_level2 = new int[5];
		barColorArray_level3 = new int[4];
		barColorArray_level4 = new int[4];
		barColorArray_level5 = new int[3];
		
		barColorArray_level1 = new int[]{1,1,1,1,1};
			
		// Builds the five blue level-1 bars, each in a random free slot.
		for (int i=0; i< numOfBarMax; i++)
		{
			generateNewBar(barColorArray_level1[i]); 
		}
		
		generateNewBall();
		
		// Waits for the ready sequence; the ball gets no force before it ends.
		yield return StartCoroutine(readyGo());
	}

	public IEnumerator readyGo()
	{
		GameObject readyGo = GameObject.Find("Ready");
		// Five blinks of 0.4 seconds each give about two seconds of flashing before "go!" appears.
		yield return StartCoroutine(blink(readyGo, 5));

		readyGo.guiText.enabled = true;
		readyGo.guiText.fontSize = 100;
		readyGo.guiText.text = "go!";

		yield return new WaitForSeconds(1);
		// This is the only launch impulse; after it, LateUpdate pulls the speed toward
		// constantSpeed.
		rigidbody2D.AddForce(Vector2.up*ballSpeed);
		
		ballStartSoundEffect.audio.Play();

		readyGo.guiText.enabled = false;

		GameObject.Find("arrow").guiTexture.enabled = false;
	}
	
	public void Update () {
		// Skips the loop until bars exist, then rebuilds each bar's z rotation from its slot so
		// the bars turn with the map; slot 2 with the map at 30 degrees gives 2*45+30 = 120
		// degrees.
		if(barArray[0]!=null )
		{
			for(int j =0 ; j< numOfBarMax; j++)
			{
				Quaternion q = barArray[j].transform.rotation;
				Vector3 euler = q.eulerAngles;
				euler.z = barAngle[j]*unit_angle + mapsetObj.transform.rotation.eulerAngles.z;
				q.eulerAngles = euler;
				barArray[j].transform.rotation = q;
			}
		}
		
		guiCount.text = GameOverScript.currentTotalScore.ToString();

		guiCountDown.text = countDown.ToString();

		// Each level change fires once: levelDesign clears flag_levelChange, and the count just
		// below the next threshold (19, 39, 59) re-arms it. At 10 hits level 2 is built and later
		// frames at 10 do nothing; at 19 the flag is set again so that 20 builds level 3.
		if(countBar_score ==10)
		{
			if(flag_levelChange) levelDesign(2);
		}
		else if(countBar_score ==19) flag_levelChange = true;
		else if(countBar_score ==20)
		{
			if(flag_levelChange) levelDesign(3);
		}
		else if(countBar_score ==39) flag_levelChange = true;
		else if(countBar_score ==40)
		{
			if(flag_levelChange) levelDesign(4);
		}
		else if(countBar_score ==59) flag_levelChange = true;
		else if(countBar_score ==60)
		{
			if(flag_levelChange) levelDesign(5);
		}
		else if(countBar_score ==100) flag_levelChange = true;
	}
	
	public void LateUpdate()
	{
		Vector2 vel = rigidbody2D.velocity;
		// Lerping by deltaTime*smoothingFactor moves the velocity part of the way toward the same
		// direction at constantSpeed; at 60 frames per second with factor 1 that closes about 1.7%
		// of the gap per frame. A zero velocity normalizes to zero, so the ball stays still until
		// readyGo applies force.
		Vector2 targetVelocity = vel.normalized * constantSpeed;
		rigidbody2D.velocity = Vector2.Lerp(vel, targetVelocity, Time.deltaTime * smoothingFactor);
	}
				
	public void levelSetting()
	{
		// Destroys the old bars using the old numOfBarMax, before the branches below change it.
		for (var a=0; a< numOfBarMax; a++)
		{
			Destroy (barArray[a]);
		}
		
		// Each level rebuilds the arrays at its own size and resets numOfBar to 0 so that slot
		// checks ignore the destroyed bars. Colour codes are 1 blue, 2 green, 3 red, running from
		// five blue bars at level 1 to one bar of each colour at level 5.
		if(	countLevel_score == 1)
		{
			numOfBarMax = 5;
			numOfBar=0;
			barArray = new GameObject[numOfBarMax];
			barAngle = new float[numOfBarMax];
			
			barColorArray_level1 = new int[]{1,1,1,1,1};
		
			for (var i=0; i< numOfBarMax; i++)
			{
				generateNewBar(barColorArray_level1[i]); 
			}
		}
		
		else if(countLevel_score == 2)
		{
			numOfBarMax = 5;
			numOfBar=0;
			barArray = new GameObject[numOfBarMax];
			barAngle = new float[numOfBarMax];
			
			barColorArray_level2 = new int[]{1,1,1,2,2};
		
			for (var j=0; j< numOfBarMax; j++)
			{
				generateNewBar(barColorArray_level2[j]); 
			}
		}
		
		else if(countLevel_score == 3)
		{
			numOfBarMax = 4;
			numOfBar=0;
			barArray = new GameObject[numOfBarMax];
			barAngle = new float[numOfBarMax];
			
			barColorArray_level3 = new int[]{1,1,2,2};
		
			for (var k=0; k< numOfBarMax; k++)
			{
				generateNewBar(barColorArray_level3[k]); 
			}
		}
		
		else if(countLevel_score == 4)
		{
			numOfBarMax = 4;
			numOfBar=0;
			barArray = new GameObject[numOfBarMax];
			barAngle = new float[numOfBarMax];
			
			barColorArray_level4 = new int[]{1,2,2,3};
		
			for (var m=0; m< numOfBarMax; m++)
			{
				generateNewBar(barColorArray_level4[m]); 
			}
		}
		
		else if(countLevel_score == 5)
		{
			numOfBarMax = 3;
			numOfBar=0;
			barArray = new GameObject[numOfBarMax];
			barAngle = new float[numOfBarMax];

			barColorArray_level5 = new int[]{1,2,3};
		
			for (var n=0; n< numOfBarMax; n++)
			{
				generateNewBar(barColorArray_level5[n]); 
			}
		}
		
	}

	/// <summary>
	/// Each cycle shows the text for 0.2 seconds and then hides it for 0.2, so the text ends
	/// hidden; times 2 lasts about 0.8 seconds.
	/// </summary>
	public IEnumerator blink(GameObject text, int times)
	{
		int i = 0;
		while(i<times)
		{
			text.guiText.enabled = true;
			yield return new WaitForSeconds(0.2f);
			text.guiText.enabled = false;
			yield return new WaitForSeconds(0.2f);
			i++;
		}
	}
	
	public void levelDesign(int levelNum)
	{
		GUIText guiLevel = (GUIText)GameObject.Find("Level_count").GetComponent(typeof(GUIText));
		GameObject levelUp = GameObject.Find("Level Up");

		// The Level Up blink runs alongside this method and is not awaited.
		StartCoroutine(blink(levelUp, 2));
		flag_response = false;

		// rangeNum rises with the level so that generateNewBall only picks colours the new level's
		// bars contain.
		switch(levelNum)
		{
			case 2:
					countLevel_score = 2;
					rangeNum = 3;
			break;
			
			case 3:
					countLevel_score = 3;
					rangeNum = 3;
			break;
			
			case 4:
					countLevel_score = 4;
					rangeNum = 4;
			break;
			
			case 5:
					countLevel_score = 5;
					rangeNum = 4;
			break;
		}
		
		levelSetting();
		
		guiLevel.text = countLevel_score.ToString(); 
		
		// Stops the same threshold from firing again until Update re-arms it.
		flag_levelChange = false;

		flag_response = true;
	}
	
	/// <summary>
	/// Returns true when the slot is already held by one of the first numOfBar bars, so
	/// generateNewBar can reject it.
	/// </summary>
	public bool containsValueBool (int random) {
      for (var i = 0; i < numOfBar; i ++) {
         // Compares against the slot indices of the bars placed so far in barAngle.
         if (random == barAngle[i]) {
            return true;
         }
      }
      return false;
   }
   
	public void generateNewBar(int barColor)
	{
		int rand;
        // Random.Range(0, 8) yields slots 0 to 7, and draws repeat until a free slot appears; with
        // at most five bars, at least three slots are always free.
        while (true)
        {
            rand = Random.Range(0 , 8);
            if (!containsValueBool(rand)) {
               break;
            }
        }
		
		angle = unit_angle*rand;
		var q = Quaternion.Euler(0, 0, angle + mapsetObj.transform.rotation.eulerAngles.z);

		// Colour code 1 picks blue, 2 green, and any other value red.
		if(barColor == 1)
		{
			barArray[numOfBar] = (GameObject)Instantiate(barObject_Blue, new Vector2(0,0), q);
		}
		else if(barColor == 2)
		{
			barArray[numOfBar] = (GameObject)Instantiate(barObject_Green, new Vector2(0,0), q);
		}
		else
		{
			barArray[numOfBar] = (GameObject)Instantiate(barObject_Red, new Vector2(0,0), q);
		}
		
		barAngle[numOfBar] = rand;
	
		// numOfBar is also the write index, so bars must be appended in order into an empty array.
		numOfBar++;
	}
	
		/// <summary>
		/// Replaces the bar at index instead of appending. barAngle[index] still holds the hit
		/// bar's slot during the search, so the replacement lands in a different slot. The numOfBar
		/// increment is undone by OnCollisionEnter2D after the old bar is destroyed.
		/// </summary>
		public void generateNewBar(int barColor, int index)
	{
		int rand;
        while (true)
        {
            rand = Random.Range(0 , 8);
            if (!containsValueBool(rand)) {
               break;
            }
        }
		
		angle = unit_angle*rand;
		var q = Quaternion.Euler(0, 0, angle + mapsetObj.transform.rotation.eulerAngles.z);

		if(barColor == 1)
		{
			barArray[index] = (GameObject)Instantiate(barObject_Blue, new Vector2(0,0), q);
		}
		else if(barColor == 2)
		{
			barArray[index] = (GameObject)Instantiate(barObject_Green, new Vector2(0,0), q);
		}
		else
		{
			barArray[index] = (GameObject)Instantiate(barObject_Red, new Vector2(0,0), q);
		}
		
		barAngle[index] = rand;
	
		numOfBar++;
	}
	
	public void generateNewBall()
	{
		// Picks a colour code from 1 to rangeNum-1 and recolours both the ball and the "BG"
		// background to match; collisions are checked against currentBallColor.
		int randomChoice = Random.Range(1,rangeNum);

		if(randomChoice == 1)
		{
			(GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = ball_blue;
			(GameObject.Find("BG").GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = bg_blue;
		}

		else if(randomChoice == 2)
		{
			(GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = ball_green;
			(GameObject.Find("BG").GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = bg_green;
		}

		else
		{
			(GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = ball_red;
			(GameObject.Find("BG").GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = bg_red;
		}
		
		
		currentBallColor = randomChoice;
	}
	
	public IEnumerator OnCollisionEnter2D(Collision2D coll) {
		if(isDoubleCollision==false)
		{	
			// A hit counts only when the struck collider's tag matches the ball's colour code;
			// anything else ends the game.
			if( (coll.gameObject.tag=="Blue" & currentBallColor ==1) || (coll.gameObject.tag=="Green" & currentBallColor ==2) || (coll.gameObject.tag=="Red" & currentBallColor ==3))
			{		
				if(flag_response)
				{			
					Destroy(particleObj);
					particleObj = (GameObject)GameObject.Instantiate(particlePrefabs, transform.position, Quaternion.identity);
				
					ballSoundEffect.audio.Play();
					
					string colorTag = coll.gameObject.tag;
					
					// Bars are matched through the struck collider's parent, so collisionBar
					// becomes the array index of the bar that was hit.
					for(var k=0; k < numOfBar ; k++)
					{
						if(barArray[k].transform == coll.gameObject.transform.parent)
						{
							collisionBar = k;
						}
					}	
			
					countBar_score++;
					GameOverScript.currentTotalScore = countBar_score;

					countDown--;
					// At zero, the countdown label is hidden, the success text and both trophy
					// images are shown, and the trophy flag is set in GameOverScript.
					if(countDown <=0) {
						guiCountDown.guiText.enabled=false;
						GameObject.Find("success").guiText.enabled= true;
						var trophy1 = GameObject.Find("Trophy-0201");
						trophy1.guiTexture.enabled = true;
						var trophy2 = GameObject.Find("Trophy-0202");
						trophy2.guiTexture.enabled = true;
						GameOverScript.flag_getTrophy = true;		
					}
			
					var barColor = 0;
			
					// The replacement bar keeps the hit bar's colour, so the level's colour mix
					// stays the same until the next rebuild.
					if(colorTag=="Blue") barColor = 1;
					else if(colorTag == "Green")barColor = 2;
					else barColor = 3;
			
					generateNewBall();
					
					// The replacement is built before the old bar is destroyed, so the old slot is
					// still excluded from the random draw.
					generateNewBar(barColor, collisionBar);
		
					Destroy (coll.transform.parent.gameObject);
					numOfBar--;
				
					// Locks out further collisions for 0.3 seconds.
					yield return StartCoroutine(preventDoubleCollision());
				}
				else
				{
					gameOver();
				}

			}
			else
			{
				gameOver();
			}
		}	
		
	}
	
	public IEnumerator preventDoubleCollision()
	{
		isDoubleCollision = true;
		yield return new WaitForSeconds(0.3f);
		isDoubleCollision = false;
	}
	
	public void OnTriggerEnter2D(Collider2D coll)
	{
		// Entering a trigger tagged Map ends the game.
		if(coll.gameObject.tag=="Map")
		
		{
			gameOver();
		}
	}
	
	public void gameOver()
	{
		// Stores the level reached in GameOverScript before "3_GameOver" loads.
		GameOverScript.currentLevel = countLevel_score;
		Application.LoadLevel("3_GameOver");	
	}
}
