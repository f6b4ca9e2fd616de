/*
 * Attaches one string value to a GameObject for other scripts to read.
 */
using UnityEngine;

public class Letter : MonoBehaviour {

	/// <summary>
	/// Public, so Unity serializes it and exposes it in the Inspector.
	/// </summary>
	public string letter;
}
