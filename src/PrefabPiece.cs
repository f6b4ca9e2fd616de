/*
 * Returns a pooled piece to its container: it resets every PickupScript beneath it, reparents it
 * under parentContainer and deactivates it.
 */
using UnityEngine;

public class PrefabPiece : MonoBehaviour
{
	public GameObject parentContainer;

	public void ResetParent()
	{
		foreach (PickupScript script in GetComponentsInChildren<PickupScript>()) {
			script.resetScript();
		}
		transform.parent = parentContainer.transform;
		gameObject.SetActive(false);
	}
}
