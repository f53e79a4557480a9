using UnityEngine;

/// <summary>
/// Script of the 3_GameOver scene: the play scenes hand the finished run over through the static
/// fields, and Start saves it as the best of its stage for the Score scene.
/// </summary>
public class GameOverScript : MonoBehaviour
{
	// 0, 1 and 2 stand for the 08, 10 and 12 stages.
	public static int currentStage;
	public static int currentTotalScore;
	public static int currentLevel;
	public static bool flag_getTrophy;

	void Start()
	{
		string stage;
		switch(currentStage)
		{
		case 0 : stage = "08_";
		break;
		
		case 1 : stage = "10_";
		break;
		
		case 2 : stage = "12_";
		break;
		
		default : return;
		}
		
		if(currentTotalScore > PlayerPrefs.GetInt(stage + "bestScore"))
			PlayerPrefs.SetInt(stage + "bestScore", currentTotalScore);
		
		if(currentLevel > PlayerPrefs.GetInt(stage + "bestLevel"))
			PlayerPrefs.SetInt(stage + "bestLevel", currentLevel);
		
		// The trophy counts once: the flag is cleared so that the next run does not add it again.
		if(flag_getTrophy)
		{
			PlayerPrefs.SetInt(stage + "numOfTrophy", PlayerPrefs.GetInt(stage + "numOfTrophy") + 1);
			flag_getTrophy = false;
		}
	}
}
