/*
 * A Unity ball game in which a ball bounces inside a ring of coloured bars that follows the
 * rotation of a map object. Start places bars at distinct slots out of ten, 36 degrees apart,
 * picks a ball colour, and plays a ready/go sequence before pushing the ball. Each frame, Update
 * re-aligns the bars to the map and raises the level when the hit count reaches a threshold, while
 * LateUpdate eases the velocity toward a fixed speed. A hit on a bar whose tag matches the ball
 * colour scores, replaces that bar in the same array slot and recolours the ball. Any other
 * collision, or a trigger with "Map", loads the game-over scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class NewBallScript10 : MonoBehaviour
{
	public int ballSpeed = 90;
	public GameObject ballSoundEffect;
	public GameObject ballStartSoundEffect;	
	public int countBar;
	
	public bool flag_start = true;
	public bool flag_levelChange = true;
	public bool flag_response = true;
	public bool isDoubleCollision;
	
	public GameObject barObject_1;
	public GameObject barObject_2;
	public GameObject barObject_3;
	public GameObject particlePrefabs;
	public GameObject particleObj;
	public GameObject barPrefab;
	public GameObject mapsetObj;
	
	public Sprite ball_1;
	public Sprite ball_2;
	public Sprite ball_3;
	public Sprite bg_1;
	public Sprite bg_2;
	public Sprite bg_3;
	public float angle = 0;
	public int numOfBarMax = 6;
	public int numOfBar = 0;
	public int numOfColor = 3;
	public int countBar_score = 0;
	public int countLevel_score = 1;
	[System.NonSerialized]
	static public int total_score;
	public int currentBallColor;
	/// <summary>
	/// Exclusive upper bound for Random.Range(1, rangeNum) in generateNewBall: 3 yields colours
	/// 1–2, and 4 yields colours 1–3.
	/// </summary>
	public int rangeNum = 3;
	
	public GameObject[] barArray;
	/// <summary>
	/// Holds each bar's slot number, 0–9; multiplied by 36 it gives the bar's angle relative to the
	/// map.
	/// </summary>
	public float[] barAngle;
	/// <summary>
	/// Drops by one on each scoring hit; at zero the success text and trophies are shown.
	/// </summary>
	public int countDown = 100;

	public int[] barColorArray_level1;
	public int[] barColorArray_level2;
	public int[] barColorArray_level3;
	public int[] barColorArray_level4;
	public int[] barColorArray_level5;
	
	public GUIText guiCount;
	public GUIText guiCountDown;
	public int collisionBar;
	
	/// <summary>
	/// Speed magnitude that LateUpdate pulls the velocity toward.
	/// </summary>
	private float constantSpeed = 1.64f; //the speed you want the ball to keep
	public float smoothingFactor = 1f;
	
	public virtual IEnumerator Start()
	{
		GameOverScript.currentStage = 1;
		GameOverScript.currentTotalScore = 0;
		guiCount = (GUIText)GameObject.Find("Score_count").GetComponent(typeof(GUIText));
		guiCountDown = (GUIText)GameObject.Find("CountDown").GetComponent(typeof(GUIText));

		// generateNewBar writes at index numOfBar, so these arrays need room for numOfBarMax bars,
		// and numOfBar must start at 0.
		barArray = new GameObject[numOfBarMax];
		barAngle = new float[numOfBarMax];
	
		barColorArray_level1 = new int[6];
		barColorArray_level2 = new int[6];
		barColorArray_level3 = new int[5];
		barColorArray_level4 = new int[4];
		barColorArray_level5 = new int[3];
		
		barColorArray_level1 = new int[]{1, 1, 1, 2, 2, 2};
		
		// Level 1 uses only colours 1 and 2, which matches rangeNum 3 giving balls of colour 1 or
		// 2.
		for (int i = 0; i < numOfBarMax; i++)
			generateNewBar(barColorArray_level1[i]); 
		
		generateNewBall();
		// The ball gets no force until readyGo finishes: 5 blinks of 0.4 s plus 1 s of "go!",
		// about 3 s.
		yield return StartCoroutine(readyGo());
	}
	
	public virtual IEnumerator readyGo()
	{
		GameObject readyGo = GameObject.Find("Ready");
		
		yield return StartCoroutine(blink(readyGo, 5));
		readyGo.guiText.enabled = true;
		readyGo.guiText.fontSize = 100;
		readyGo.guiText.text = "go!";
		yield return new WaitForSeconds(1);
		// Force is applied once; after that LateUpdate holds the speed near constantSpeed.
		rigidbody2D.AddForce(Vector2.up * ballSpeed);
		ballStartSoundEffect.audio.Play();
		readyGo.guiText.enabled = false;
		
		GameObject.Find("arrow").guiTexture.enabled = false;

	}
	
	public virtual void Update()
	{
		if (barArray[0] != null)
		{
			for (int i = 0; i < numOfBarMax; i++)
			{
				// Keeps each bar fixed relative to the rotating map: slot 3 with the map at 20
				// degrees gives 3*36+20 = 128 degrees.
				float angle = barAngle[i] * 36 + mapsetObj.transform.rotation.eulerAngles.z;
				var rot = barArray[i].transform.rotation;
				var euler = rot.eulerAngles;
				euler.z = angle;
				rot.eulerAngles = euler;
				barArray[i].transform.rotation = rot;
			}
		}
	
		guiCount.text = GameOverScript.currentTotalScore.ToString();
		guiCountDown.text = countDown.ToString();

		// Levels 2–5 start at 10, 20, 40 and 60 hits. levelDesign clears flag_levelChange, so each
		// threshold fires only once. The flag is re-armed one hit before the next threshold (19,
		// 39, 59), and again at 100.
		if (countBar_score == 10)
		{
			if (flag_levelChange)
				levelDesign(2); 
		}
		else if (countBar_score == 19)
			flag_levelChange = true;
		else if (countBar_score == 20)
		{
			if (flag_levelChange)
				levelDesign(3); 
		}
		else if (countBar_score == 39)
			flag_levelChange = true;
		else if (countBar_score == 40)
		{
			if (flag_levelChange)
				levelDesign(4); 
		}
		else if (countBar_score == 59)
			flag_levelChange = true;
		else if (countBar_score == 60)
		{
			if (flag_levelChange)
				levelDesign(5); 
		}
		else if (countBar_score == 100)
			flag_levelChange = true;
		
	}

	
	/// <summary>
	/// Destroys the current bars, resets numOfBar and both arrays, then rebuilds the bars with the
	/// colour list for countLevel_score. Levels 3–5 shrink the ring to 5, 4 and 3 bars.
	/// </summary>
	public virtual void levelSetting()
	{
		// Runs with the old numOfBarMax, before it is reassigned, so every previous bar is
		// destroyed.
		for (int i = 0; i < numOfBarMax; i++)
			Destroy(barArray[i]);
		
		if (countLevel_score == 1)
		{
			numOfBarMax = 6;
			numOfBar = 0;
			barArray = new GameObject[numOfBarMax];
			barAngle = new float[numOfBarMax];
			barColorArray_level1 = new int[]{1, 1, 1, 2, 2, 2};
			
			for (int i = 0; i < numOfBarMax; i++)
				generateNewBar(barColorArray_level1[i]);
		}
		else if (countLevel_score == 2)
		{
			numOfBarMax = 6;
			numOfBar = 0;
			barArray = new GameObject[numOfBarMax];
			barAngle = new float[numOfBarMax];
			barColorArray_level2 = new int[]{1, 1, 2, 2, 3, 3};
			
			for (int i = 0; i < numOfBarMax; i++)
				generateNewBar(barColorArray_level2[i]);
		}
		else if (countLevel_score == 3)
		{
			numOfBarMax = 5;
			numOfBar = 0;
			barArray = new GameObject[numOfBarMax];
			barAngle = new float[numOfBarMax];
			barColorArray_level3 = new int[]{1, 2, 2, 3, 3};
			
			for (int i = 0; i < numOfBarMax; i++)
				generateNewBar(barColorArray_level3[i]);
		}
		else if (countLevel_score == 4)
		{	
			numOfBarMax = 4;
			numOfBar = 0;
			barArray = new GameObject[numOfBarMax];
			barAngle = new float[numOfBarMax];
			barColorArray_level4 = new int[]{1, 2, 3, 3};
			
			for (int i = 0; i < numOfBarMax; i++)
				generateNewBar(barColorArray_level4[i]);
		}
		else if (countLevel_score == 5)
		{
			numOfBarMax = 3;
			numOfBar = 0;
			barArray = new GameObject[numOfBarMax];
			barAngle = new float[numOfBarMax];
			barColorArray_level5 = new int[]{1, 2, 3};
			
			for (int i = 0; i < numOfBarMax; i++)
				generateNewBar(barColorArray_level5[i]);
		}
		
	}
	
	
	/// <summary>
	/// Lerps toward the same direction at constantSpeed. With smoothingFactor 1 and a deltaTime of
	/// 0.02, each frame closes 2% of the gap. A zero velocity normalises to zero and stays zero.
	/// </summary>
	public virtual void LateUpdate()
	{
		Vector2 vel = rigidbody2D.velocity;
		Vector2 desiredVel = vel.normalized * constantSpeed;

		rigidbody2D.velocity = Vector2.Lerp(vel, desiredVel, Time.deltaTime * smoothingFactor);
	}
	

	/// <summary>
	/// Each cycle shows the text for 0.2 s and hides it for 0.2 s, so the text ends hidden.
	/// </summary>
	public virtual IEnumerator blink(GameObject text, int times)
	{
		int count = 0;
		while (count < times)
		{
			text.guiText.enabled = true;
			yield return new WaitForSeconds(0.2f);
			text.guiText.enabled = false;
			yield return new WaitForSeconds(0.2f);
			count++;
		}
	}
	
	/// <summary>
	/// Sets the level number and rangeNum 4 (three ball colours), rebuilds the bars and updates the
	/// level label. The new ball range takes effect at the next generateNewBall call.
	/// </summary>
	public virtual void levelDesign(int levelNum)
	{
		GUIText countResult_level = (GUIText)GameObject.Find("Level_count").GetComponent(typeof(GUIText));
		GameObject levelup_effect = GameObject.Find("Level Up");
		StartCoroutine(blink(levelup_effect, 2));
		flag_response = false;

		// A level number outside 2–5 only blinks the effect and toggles flag_response.
		switch (levelNum)
		{
		case 2:
			countLevel_score = 2;
			rangeNum = 4;
			levelSetting();
			flag_levelChange = false;
			countResult_level.text = countLevel_score.ToString();
			break;
		case 3:
			countLevel_score = 3;
			rangeNum = 4;
			levelSetting();
			flag_levelChange = false;			
			countResult_level.text = countLevel_score.ToString();
			break;
		case 4:
			countLevel_score = 4;
			rangeNum = 4;			
			countResult_level.text = countLevel_score.ToString();
			levelSetting();
			flag_levelChange = false;
			break;
		case 5:
			countLevel_score = 5;
			rangeNum = 4;			
			countResult_level.text = countLevel_score.ToString();
			levelSetting();
			flag_levelChange = false;
			break;
			}
		flag_response = true;
		
	}
	
	public virtual bool containsValueBool(int random)
	{
		for (int x = 0; x < numOfBar; x++)
		{
			// Only the bars placed so far count; entries not yet written are skipped.
			if (random == barAngle[x])
				return true;
		}
		return false;
	}
	
	/// <summary>
	/// Draws random slots until one is not used by the first numOfBar bars. With ten or more bars
	/// placed, no free slot exists and the loop never ends. Any colour other than 1 or 2 uses
	/// barObject_3.
	/// </summary>
	public virtual void generateNewBar(int barColor)
	{
		int random;
		while (true)
		{
			random = Random.Range(0, 10);
			if (!containsValueBool(random))
				break;
		}
		// For example, slot 7 gives 252 degrees before the map's rotation is added.
		angle = 36 * random;
		
		var quat = Quaternion.Euler(0, 0, angle + mapsetObj.transform.rotation.eulerAngles.z);
		
		if (barColor == 1)
			barArray[numOfBar] = (GameObject)Instantiate(barObject_1, new Vector2(0, 0), quat);
		else if (barColor == 2)
			barArray[numOfBar] = (GameObject)Instantiate(barObject_2, new Vector2(0, 0), quat);
		else 
			barArray[numOfBar] = (GameObject)Instantiate(barObject_3, new Vector2(0, 0), quat);
		
		barAngle[numOfBar] = random;
		numOfBar++;
	}
	
	/// <summary>
	/// Writes to a given slot instead of numOfBar. During a collision, numOfBar still counts the
	/// bar being replaced, so the replacement's slot differs from the old one. The caller
	/// decrements numOfBar afterwards, so the count stays the same.
	/// </summary>
	public virtual void generateNewBar(int barColor, int index)
	{
		int random;
		while (true)
		{
			random = Random.Range(0, 10);
			if (!containsValueBool(random))
				break;
		}
		angle = 36 * random;
		
		var quat = Quaternion.Euler(0, 0, angle + mapsetObj.transform.rotation.eulerAngles.z);
		
		if (barColor == 1)
			barArray[index] = (GameObject)Instantiate(barObject_1, new Vector2(0, 0), quat);
		else if (barColor == 2)
			barArray[index] = (GameObject)Instantiate(barObject_2, new Vector2(0, 0), quat);
		else
			barArray[index] = (GameObject)Instantiate(barObject_3, new Vector2(0, 0), quat);
		
		barAngle[index] = random;
		numOfBar++;
	}
	
	public virtual void generateNewBall()
	{
		// The integer overload of Random.Range excludes its maximum.
		int rand = Random.Range(1, rangeNum);
		
		if (rand == 1)
		{
			((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).sprite = ball_1;			
			((SpriteRenderer)GameObject.Find("BG").GetComponent(typeof(SpriteRenderer))).sprite = bg_1;
		}
		else if (rand == 2)
		{
			((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).sprite = ball_2;
			((SpriteRenderer)GameObject.Find("BG").GetComponent(typeof(SpriteRenderer))).sprite = bg_2;
		}
		else
		{
			((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).sprite = ball_3;
			((SpriteRenderer)GameObject.Find("BG").GetComponent(typeof(SpriteRenderer))).sprite = bg_3;
		}
		
		currentBallColor = rand;
	}
	
	/// <summary>
	/// While isDoubleCollision is set, every collision is ignored, including ones that would end
	/// the game.
	/// </summary>
	public virtual IEnumerator OnCollisionEnter2D(Collision2D coll)
	{
		if (!isDoubleCollision)
		{
			// Tags map to colour numbers Blue=1, Green=2, Red=3. A hit while flag_response is
			// false also goes to gameOver.
			if (((coll.gameObject.tag == "Blue"&&currentBallColor == 1) || (coll.gameObject.tag == "Green"&&currentBallColor == 2) || (coll.gameObject.tag == "Red"&&currentBallColor == 3)) && flag_response)
			{
				// Only one particle effect exists at a time; the previous one is removed first.
				Destroy(particleObj);
				particleObj = (GameObject)Instantiate(particlePrefabs, transform.position, Quaternion.identity);
				ballSoundEffect.audio.Play();
				string colorTag = coll.gameObject.tag;
				
				// Finds the array slot whose bar is the parent of the collider that was hit. If
				// none matches, collisionBar keeps its previous value.
				for (int i = 0; i < numOfBar; i++)
				{
					if (barArray[i].transform == coll.gameObject.transform.parent)
						collisionBar = i;
				}
				
				countBar_score++;
				countDown--;
				
				if (countDown <= 0)
				{
					guiCountDown.guiText.enabled = false;
					GameObject.Find("success").guiText.enabled = true;
					GameObject trophy1 = GameObject.Find("Trophy-0201");
					trophy1.guiTexture.enabled = true;
					GameObject trophy2 = GameObject.Find("Trophy-0202");
					trophy2.guiTexture.enabled = true;
					GameOverScript.flag_getTrophy = true;
					
				}
				
				
				
				// The displayed score equals the number of scoring hits.
				GameOverScript.currentTotalScore = countBar_score;
				// Derives the colour from the hit tag so the replacement bar has the same colour;
				// a Green hit spawns barObject_2.
				int barColor = 0;
				if (colorTag == "Blue")
					barColor = 1;
				else if (colorTag == "Green")
					barColor = 2;
				else 
					barColor = 3;
				
				generateNewBall();
				generateNewBar(barColor, collisionBar);

				// The tagged collider is a child, so its parent bar object is destroyed.
				Destroy(coll.transform.parent.gameObject);
				// Cancels the increment made inside generateNewBar.
				numOfBar--;
				yield return StartCoroutine(preventDoubleCollision());
			}
			else
			{
				gameOver();
			}
		}

	}
	/// <summary>
	/// Blocks further collision handling for 0.3 s after a scoring hit.
	/// </summary>
	public virtual IEnumerator preventDoubleCollision()
	{
				isDoubleCollision = true;
				yield return new WaitForSeconds(0.3f); // this % of a second delay is for preventing double collision
				isDoubleCollision = false;
	}

	/// <summary>
	/// A trigger on the object tagged "Map" ends the game.
	/// </summary>
	public virtual void OnTriggerEnter2D(Collider2D coll)
	{
		
		if (coll.gameObject.tag == "Map")
			gameOver();
	}
	
	/// <summary>
	/// Passes the reached level to GameOverScript before loading the game-over scene.
	/// </summary>
	public virtual void gameOver()
	{
		GameOverScript.currentLevel = countLevel_score;
		
		Application.LoadLevel("3_GameOver");
		
		
	}
	
}
