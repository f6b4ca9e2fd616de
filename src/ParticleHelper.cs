/*
 * Puts a short-lived particle effect into the world: a crash where the player hit, or one at an object.
 */
using UnityEngine;

public class ParticleHelper : MonoBehaviour
{
	public GameObject crashParticle;
	public float lifeTime = 3f;

	public void createParticleFromCollision(Collision collision)
	{
		createParticle(GameEngine.engine.player.transform.position);
	}

	public void createParticleFromObject(GameObject obj)
	{
		createParticle(obj.transform.position);
	}

	private void createParticle(Vector3 position)
	{
		GameObject particle = (GameObject)Instantiate(crashParticle, position, Quaternion.identity);
		particle.GetComponent<ParticleSystem>().Play();
		Destroy(particle, lifeTime);
	}
}
