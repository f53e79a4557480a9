/*
 * Shows the saved best level and best score from the "12_" records, counting each label up from
 * zero. Once a trophy is saved, it replaces the trophy prompt with a gold count.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ScoreScript2 : MonoBehaviour
{
	public GUIText bestScoreOnGui;
	public GUIText bestLevelOnGui;
	
	public void Start()
	{
		StartCoroutine(showBestScore(2));
		showTrophy(2);
	}
	
	public IEnumerator showBestScore(object currentStage)
	{
		var bestScore = PlayerPrefs.GetInt("12_bestScore");
		
		var bestLevel = PlayerPrefs.GetInt("12_bestLevel");
			
		bestScoreOnGui = (GUIText)GameObject.Find("3_BestScore_int").GetComponent(typeof(GUIText));
		
		bestLevelOnGui = (GUIText)GameObject.Find("3_BestLevel_int").GetComponent(typeof(GUIText));
		
		int i =0;
		
		// Level counts up first and score after it, one step every 0.02 seconds; a best score of
		// 100 takes 101 steps, about two seconds. A missing PlayerPrefs key reads as 0.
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
		var numOfTrophy = PlayerPrefs.GetInt("12_numOfTrophy");
		
		// With at least one trophy, the prompt texts are hidden and the trophy image is tinted
		// half grey at half opacity.
		if(numOfTrophy>0) 
		{
			GameObject.Find("trophyText-03").guiText.enabled =false;
			GameObject.Find("trophyText_addon-03").guiText.enabled =false;
			
			var numOfTrophyOnGui = (GUIText)GameObject.Find("NumOfTrophy-03").GetComponent(typeof(GUIText));
			numOfTrophyOnGui.guiText.enabled = true;
			numOfTrophyOnGui.text = "Gold: " +numOfTrophy.ToString();
			GameObject.Find("Trophy-03").guiTexture.color = new Color(0.5f,0.5f,0.5f,0.5f); 
		}
	}
	
}
