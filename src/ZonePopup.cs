/*
 * Queues short text popups from player messages and rule events and shows them one at a time.
 * DoUpdate runs each frame even while the object is inactive. When idle, it dequeues the next
 * message and activates the object. It hides again after more than 1.2 of accumulated delta.
 */
using UnityEngine;
using System.Collections;
using Game;
using UnityEngine.UI;
using System.Collections.Generic;

public class ZonePopup : PanelBase 
{
	private struct Popup
	{
		public string message;
		public bool rule;
	}

	bool showing;
	float deltaShowing;

	Queue<Popup> messages = new Queue<Popup>();

	public override void DoUpdate (float delta)
	{
		if(!showing && messages.Count > 0)
		{
			Popup nextMessage = messages.Dequeue();
			GetComponent<Text>().text = nextMessage.message;
			if(nextMessage.rule) GameEngine.engine.audioManager.RuleReached.Play();
			showing = true;
			gameObject.SetActive(true);
			deltaShowing = 0;
		}
		else if(showing)
		{
			deltaShowing += delta;
			// Strictly greater: with 0.5 s frames the popup hides on the third update after
			// showing (1.5 > 1.2).
			if(deltaShowing > 1.2)
			{
				showing = false;
				gameObject.SetActive(false);
			}
		}
		else
		{
			gameObject.SetActive(false);
		}
	}

	public override void HandleShowPlayerMessage (GameEvent gameEvent)
	{
		Popup p = new Popup();
		p.message = gameEvent.message;
		p.rule = false;
		messages.Enqueue(p);
	}

	public override void HandlePlayerRuleReached (GameEvent gameEvent)
	{
		// gameEvent.Data must carry a PrefabRule component.
		PrefabRule rule = gameEvent.Data.GetComponent<PrefabRule>();

		// Only important rules during play with at least one name queue a popup; the int
		// Random.Range excludes its maximum, so every name can be picked.
		if(rule.importantRule && GameEngine.engine.InGame && rule.ruleNames.Count > 0)
		{
			Popup p = new Popup();
			p.message = rule.ruleNames[Random.Range(0,rule.ruleNames.Count)];

			p.rule = true;
			messages.Enqueue(p);
		}
	}


}
