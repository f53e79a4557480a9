/*
 * Clicking this object clears the shared score and reloads the play scene for
 * GameOverScript.currentStage 0, 1 or 2; any other stage loads nothing.
 */
using UnityEngine;

[System.Serializable]
public class ReStartGame : MonoBehaviour
{
	public void OnMouseDown()
	{
		GameOverScript.currentTotalScore = 0;
		
		switch(GameOverScript.currentStage)
		{
		case 0 : Application.LoadLevel("2_PlayGame_08");
		break;
		
		case 1 : Application.LoadLevel("2_PlayGame_10");
		break;
		
		case 2 : Application.LoadLevel("2_PlayGame_12");
		break;
		}
	}
}
