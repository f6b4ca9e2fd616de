/*
 * Spins a collectible about its vertical axis at 100 degrees per second while the player is within
 * 50 units. PlayerScript reads pickupType and hides the particle on collection, and resetScript
 * shows the renderer and particle again.
 */
using UnityEngine;

public class PickupScript : MonoBehaviour {
	public ParticleSystem particle;
	private Transform _transform;
	public type pickupType;
	
	public enum type {
		COIN,
		MONEY_BAG_SMALL,
		MONEY_BAG_MED,
		MONEY_BAG_LARGE,
		GOLD_BRICK,
		CONTINUE
	}
	
	void Start() {
		_transform = transform;
	}
	
	void Update () {
		if(Vector3.Distance(GameEngine.engine.player.transform.position, transform.position) < 50) {
			_transform.Rotate( Vector3.up * Time.deltaTime* 100);
		}
	}
	
	public void resetScript()
	{
		gameObject.GetComponent<Renderer>().enabled = true;
		if(particle != null) {
			particle.gameObject.SetActive(true);
		}
	}

	public void DisableParticle() {
		if(particle != null) {
			particle.gameObject.SetActive(false);
		}
	}
}
