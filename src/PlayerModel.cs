/*
 * Registers this object as the player's convict model at start and again on every reset.
 */
using UnityEngine;

public class PlayerModel : ObsticleScript {
	void Start () {
		GameEngine.engine.player.convictModel = this.gameObject;
	}

	public override void resetScript()
	{
		GameEngine.engine.player.convictModel = this.gameObject;
	}
}
