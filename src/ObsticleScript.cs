/*
 * Abstract Unity component; every concrete subclass must implement its own reset logic.
 */
using UnityEngine;

public abstract class ObsticleScript : MonoBehaviour {
	/// <summary>
	/// Has no body here, so each subclass defines what "starting state" means.
	/// </summary>
	public abstract void resetScript();
}
