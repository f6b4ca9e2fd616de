/*
 * Shows the daily word one letter per Text child of wordSlots, and the time remaining.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyWords : MonoBehaviour {
	public GameObject wordSlots;
	public Text timeRemaining;
	public Text rewardCount;
	
	public Color locked;
	public Color Unlocked;
	
	public void DoUpDate(){
		if(gameObject.activeSelf){
			timeRemaining.text = GameEngine.engine.dailyTaskManager.GetTimeRemaining();
			
			string currentWord = GameEngine.engine.dailyTaskManager.GetCurrentWord();
			
			Text[] words = wordSlots.GetComponentsInChildren<Text>();
			
			for(int i = 0; i < words.Length; i++){
				Text text = words[i];
				
				// currentWord needs at least as many characters as there are slots, or Substring
				// throws. With word index 2, slots 0 and 1 get Unlocked.
				text.text = currentWord.Substring(i,1);
				text.color = GameEngine.engine.dailyTaskManager.GetCurrentWordIndex() > i?Unlocked:locked;
			}
		}
	}
}
