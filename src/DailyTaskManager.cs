/*
 * Runs the daily word pickup. One word is chosen each calendar day from the DailyWords text
 * resource, and each visible pickup shows only the child Letter matching the next letter of that
 * word. DoInitialize gathers the letters, loads the words, subscribes to item pickups and hides
 * the object. GetNextDailyLetter then shows the pickup. A pickup event for this object advances
 * the saved index and hides it. Completing the word records the time and awards 5000 coins.
 * DoUpdate spins the pickup and replaces the word when the day changes.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;

public class DailyTaskManager : MonoBehaviour
{
	private Letter[] letters;
	private List<string> dailyWordsList = new List<string>();

	public void DoInitialize ()
	{
		letters = GetComponentsInChildren<Letter> ();
		foreach (Letter current in letters)
		{
			current.transform.localScale = new Vector3(0.45f, 0.45f, 0.45f);
		}
		ParseWords ();
		GameEngine.engine.RegisterForEvents (Game.GameEvent.GameEventType.PLAYER_ITEM_PICKUP, HandlePlayerItemPickup);
		gameObject.SetActive (false);
		GenerateNewWord ();
	}

	public void DoUpdate ()
	{
		GenerateNewWord ();
		transform.Rotate (Vector3.up * Time.deltaTime * 75f);
	}

	public void HandlePlayerItemPickup (Game.GameEvent gameEvent)
	{
		// Only pickups of this object while it is visible count, so a repeated event after hiding
		// does not advance the index twice.
		if (gameEvent.Data == gameObject && gameObject.activeSelf) 
		{
			GameEngine.engine.Data.currentDailyWordIndex++;
			gameObject.SetActive (false);
			GameEngine.engine.AddSimpleEventToQueue (Game.GameEvent.GameEventType.DAILY_LETTER_FOUND);
			if (GetCurrentWordIndex () >= GetCurrentWord ().Length) 
			{
				GameEngine.engine.Data.lastDailyWordComplete = DateTime.Now.ToFileTime ();
				GameEngine.engine.Data.coinCount += 5000;
				GameEngine.engine.AddSimpleEventMessageToQueue(Game.GameEvent.GameEventType.SHOW_PLAYER_MESSAGE, "+5000 Coins");
				GameEngine.engine.audioManager.CarBought.Play ();
				GameEngine.engine.Data.Save ();
			}
		}
	}

	/// <summary>
	/// Returns false while the pickup is already shown.
	/// </summary>
	public bool HasLetterToShow ()
	{
		if (gameObject.activeSelf) 
		{
			return false;
		}
		return (GameEngine.engine.Data.lastDailyWordComplete == -1 || GameEngine.engine.Data.currentDailyWordIndex < 5);
	}

	/// <summary>
	/// Time left until midnight, not zero-padded. At 22:30:15 it returns "1: 29: 44".
	/// </summary>
	public string GetTimeRemaining ()
	{
		int hourLeft = 23 - DateTime.Now.Hour;
		int minLeft = 59 - DateTime.Now.Minute;
		int secLeft = 59 - DateTime.Now.Second;
		return hourLeft + ": " + minLeft + ": " + secLeft;
	}

	/// <summary>
	/// If the word is already complete, the Letter children keep their current state, but the
	/// pickup is still shown.
	/// </summary>
	public GameObject GetNextDailyLetter ()
	{
		if (GetCurrentWord ().Length > GetCurrentWordIndex ()) 
		{
			string letterToLookFor = GetCurrentWord().Substring(GetCurrentWordIndex(), 1);
			foreach (Letter l in letters) 
			{
				// Case-sensitive string comparison of the next character with each Letter's
				// letter.
				l.gameObject.SetActive (l.letter == letterToLookFor);
			}
		}
		gameObject.SetActive (true);
		return gameObject;
	}

	public string GetCurrentWord ()
	{ 
		return GameEngine.engine.Data.currentDailyWord;
	}

	public int GetCurrentWordIndex () 
	{
		return GameEngine.engine.Data.currentDailyWordIndex;
	}

	private void GenerateNewWord ()
	{
		// Picks a new word when there is none, when none was ever generated, or when the stored
		// FileTime falls on a different calendar day. It resets the index and saves.
		if (GameEngine.engine.Data.currentDailyWord == string.Empty || GameEngine.engine.Data.lastGeneratedDay == -1 || DateTime.FromFileTime (GameEngine.engine.Data.lastGeneratedDay).Date != DateTime.Today) {
			GameEngine.engine.Data.currentDailyWord = dailyWordsList [UnityEngine.Random.Range(0, dailyWordsList.Count)];
			GameEngine.engine.Data.currentDailyWordIndex = 0;
			GameEngine.engine.Data.lastGeneratedDay = DateTime.Now.ToFileTime ();
			GameEngine.engine.Data.Save ();
		}
	}

	private void ParseWords ()
	{
		//load file add words to list
		TextAsset data = (TextAsset)Resources.Load("DailyWords", typeof(TextAsset));
		// A missing resource falls back to one built-in word. Otherwise every line, blank lines
		// included, becomes a word.
		StringReader st = data == null ? null : new System.IO.StringReader (data.text);
		if (st == null)
		{
			dailyWordsList.Add ("Wreck");
		} 
		else 
		{
			string line;
			while ((line = st.ReadLine()) != null) 
			{
				dailyWordsList.Add (line);
			}
		}
	}
}
