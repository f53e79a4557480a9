/*
 * Shows the saved best level and best score from the "08_" records, counting each label up from
 * zero. Once a trophy is saved, it replaces the trophy prompt with a bronze count.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ScoreScript : MonoBehaviour
{
	public GUIText bestScoreOnGui;
	public GUIText bestLevelOnGui;
	
	public void Start()
	{
		StartCoroutine(showBestScore(0));
		showTrophy(0);
	}
	
	public IEnumerator showBestScore(object currentStage)
	{
		var bestScore = PlayerPrefs.GetInt("08_bestScore");
		
		var bestLevel = PlayerPrefs.GetInt("08_bestLevel");
			
		bestScoreOnGui = (GUIText)GameObject.Find("1_BestScore_int").GetComponent(typeof(GUIText));
		
		bestLevelOnGui = (GUIText)GameObject.Find("1_BestLevel_int").GetComponent(typeof(GUIText));
		
		int i =0;
		
		// Each value counts up one step every 0.02 seconds, level first; a best score of 50 takes
		// 51 steps, about one second. A missing PlayerPrefs key reads as 0, so the label just
		// shows 0.
		while(i <= bestLevel)
		{
			bestLevelOnGui.text = i.ToString();
			yield return new WaitForSeconds(0.02f);
			i++;
		}
		
		i=0;
		
		while(i <= bestScore)
		{
			bestScoreOnGui.text = i.ToString();
			yield return new WaitForSeconds(0.02f);
			i++;
		}
		
	}
	
	public void showTrophy(object currentStage)
	{
		var numOfTrophy = PlayerPrefs.GetInt("08_numOfTrophy");
		
		// With at least one trophy, the prompt texts are hidden and the trophy image is tinted
		// half grey at half opacity.
		if(numOfTrophy>0) 
		{
			GameObject.Find("trophyText-01").guiText.enabled =false;
			GameObject.Find("trophyText_addon-01").guiText.enabled =false;
			
			var numOfTrophyOnGui = (GUIText)GameObject.Find("NumOfTrophy-01").GetComponent(typeof(GUIText));
			numOfTrophyOnGui.guiText.enabled = true;
			numOfTrophyOnGui.text = "Bronze: " +numOfTrophy.ToString();
			GameObject.Find("Trophy-01").guiTexture.color = new Color(0.5f,0.5f,0.5f,0.5f); 
		}
	}
}
