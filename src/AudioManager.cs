/*
 * Holds AudioSource references assigned in the inspector and gives the game named calls to play or
 * stop them. Menu and driving music are switched as a pair. Police, screech and honk sounds are
 * picked at random from lists.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioManager : MonoBehaviour
{
	public AudioSource mainMenuMusic;
	public AudioSource inGameMusic;
	public AudioSource playerEngine;
	public AudioSource pickupSound;
	public AudioSource Alarm;
	public AudioSource running;
	public AudioSource carTakeOff;
	public AudioSource carCrash;
	public AudioSource playerOnPath;
	public AudioSource specialPickup;
	public AudioSource RuleReached;
	public AudioSource CarBought;
	public AudioSource AchievementUnlocked;
	public AudioSource ButtonPressed;
	public AudioSource RevivePlayer;
	public AudioSource CopShoot;

	public List<AudioSource> otherCarSounds = new List<AudioSource>();
	public List<AudioSource> policeSounds = new List<AudioSource>();
	public List<AudioSource> carScreech = new List<AudioSource>();

	public void DoInitialize ()
	{
	}

	/// <summary>
	/// Starting a run also stops the menu music and plays one random police sound.
	/// </summary>
	public void playCarDrivingMusic ()
	{
		inGameMusic.Play ();
		playerEngine.Play ();
		carTakeOff.Play ();
		mainMenuMusic.Stop ();
		playPoliceSound ();
	}
	/// <summary>
	/// Stops every driving loop, including the alarm and running sources started by playAlarm,
	/// before the menu music begins.
	/// </summary>
	public void startMainMenuMusic ()
	{
		inGameMusic.Stop ();
		playerEngine.Stop ();
		Alarm.Stop ();
		running.Stop ();
		carTakeOff.Stop ();
		mainMenuMusic.Play ();
	}
	public void playPickupSound ()
	{
		pickupSound.Play ();
	}
	public void playAlarm ()
	{
		Alarm.Play ();
		running.Play ();
	}
	/// <summary>
	/// A wreck stops the on-path sound and plays a police sound.
	/// </summary>
	public void playCarWreck ()
	{
		carCrash.Play ();
		playerOnPath.Stop ();
		playPoliceSound ();
	}
	public void playPoliceSound ()
	{
		// The integer Random.Range excludes its maximum, so the index runs from 0 to Count − 1.
		AudioSource source = policeSounds [Random.Range (0, policeSounds.Count)];
		source.Play ();
	}

	public void playCarScreech()
	{
		AudioSource source = carScreech [Random.Range (0, carScreech.Count)];
		source.Play ();
	}

	public void PlayerStartedOnPath ()
	{
		playerOnPath.Play ();
	}

	public void PlayerGotOffPath ()
	{
		playerOnPath.Stop ();
	}

	public void PlaySpecialPickup ()
	{
		specialPickup.Play ();
	}

	internal void PlayCarHonk ()
	{
		AudioSource source = otherCarSounds[Random.Range (0, otherCarSounds.Count)];
		source.Play ();
	}
}
