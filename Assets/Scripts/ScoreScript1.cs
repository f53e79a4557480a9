/*
 * Shows the saved best level and best score from the "10_" records, counting each label up from
 * zero. Once a trophy is saved, it replaces the trophy prompt with a silver count.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ScoreScript1 : MonoBehaviour
{
	public GUIText bestScoreOnGui;
	public GUIText bestLevelOnGui;
	
	public void Start()
	{
		StartCoroutine(showBestScore(1));
		showTrophy(1);
	}
	
	public IEnumerator showBestScore(object currentStage)
	{
		var bestScore = PlayerPrefs.GetInt("10_bestScore");
		
		var bestLevel = PlayerPrefs.GetInt("10_bestLevel");
			
		bestScoreOnGui = (GUIText)GameObject.Find("2_BestScore_int").GetComponent(typeof(GUIText));
		
		bestLevelOnGui = (GUIText)GameObject.Find("2_BestLevel_int").GetComponent(typeof(GUIText));
		
		int i =0;
		
		// Level counts up first and score after it, one step every 0.02 seconds; a best level of 3
		// takes four steps. A missing PlayerPrefs key reads as 0, so the label just shows 0.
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
		var numOfTrophy = PlayerPrefs.GetInt("10_numOfTrophy");
		
		// With at least one trophy, the prompt texts are hidden and the trophy image is tinted
		// half grey at half opacity.
		if(numOfTrophy>0) 
		{
			GameObject.Find("trophyText-02").guiText.enabled =false;
			GameObject.Find("trophyText_addon-02").guiText.enabled =false;
			
			var numOfTrophyOnGui = (GUIText)GameObject.Find("NumOfTrophy-02").GetComponent(typeof(GUIText));
			numOfTrophyOnGui.guiText.enabled = true;
			numOfTrophyOnGui.text = "Silver: " +numOfTrophy.ToString();
			GameObject.Find("Trophy-02").guiTexture.color = new Color(0.5f,0.5f,0.5f,0.5f); 
		}
	}
}
