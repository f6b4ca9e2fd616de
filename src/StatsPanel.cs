/*
 * Fills the stat labels and picture for one car, showing none when its coin multiplier or continue
 * count is zero or less.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatsPanel : MonoBehaviour {
	public Text carHandling;
	public Text carSpeed;
	public Text coinMultiplier;
	public Text continueCount;
	
	public Image itemImage;
	
	public void DisplayCarStats(PlayerCar playerCar){
		carSpeed.text = playerCar.getSpeedName();
		carHandling.text = playerCar.getHandlingName();
		coinMultiplier.text = playerCar.coinMultiplier > 0 ? playerCar.coinMultiplier+" X":"none";
		continueCount.text = playerCar.continues > 0 ? playerCar.continues+string.Empty:"none";
		itemImage.overrideSprite = playerCar.imageOfCar;
	}
}
