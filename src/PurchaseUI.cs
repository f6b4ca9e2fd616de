/*
 * Shows one in-app offer with its name, amount, icon and localized price. It keeps the offer's
 * store id in sku so UpdatePrice can refresh the price every frame. GenerateItem fills in the coin
 * offer, and PurchaseSelected buys the pile-of-coins product.
 */
using UnityEngine;
using UnityEngine.UI;

public class PurchaseUI : MonoBehaviour {
	public Text itemName;
	public Text itemValue;
	public Image itemImage;
	public Text itemPrice;
	
	public Sprite CoinImage;
	public Sprite ContinueImage;
	
	private string sku;
	
	private UTweenScale pulse;
	
	public void DoInitialize(){
		pulse = new UTweenScale(itemImage.transform as RectTransform, 0, 1);
		// Scale pulse on the icon; DoUpdate restarts it whenever it finishes, so it loops.
		pulse.Pulse (1f, .2f, MeEasingType.Cubic);
	}
	
	public void DoUpdate(){
		if(pulse.isFinished){
			pulse.ResetTween();
		}		
	}
	
	public void GenerateItem(){
		GenerateCoins ();
	}
	
	public void GenerateCoins(){
		sku = PurchaseManager.ANDROID_PILE_OF_COINS;
		itemName.text = "Pile of Coins";
		itemValue.text = "1,000,000";
		// Empty until the purchase manager has initialized, which is why callers refresh it with
		// UpdatePrice.
		itemPrice.text = GameEngine.engine.purchaseManager.getLocalizedPrice(PurchaseManager.ANDROID_PILE_OF_COINS);
		itemImage.overrideSprite = CoinImage;
	}
	
	public void GenerateContinues(){
		sku = PurchaseManager.ANDROID_PACK_OF_CONTINUES;
		itemName.text = "Pack of Continues";
		itemValue.text = "25";
		itemPrice.text = GameEngine.engine.purchaseManager.getLocalizedPrice(PurchaseManager.ANDROID_PACK_OF_CONTINUES);
		itemImage.overrideSprite = ContinueImage;
	}
	
	public void UpdatePrice(){
		itemPrice.text = GameEngine.engine.purchaseManager.getLocalizedPrice(sku);
	}
	public void PurchaseSelected(){
		GameEngine.engine.purchaseManager.BuyProductID (PurchaseManager.ANDROID_PILE_OF_COINS);
	}
}
