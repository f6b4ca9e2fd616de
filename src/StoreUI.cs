/*
 * Runs the car store, paging through cars with next and back buttons and showing the name and
 * stats of the car at currentIndex. One button selects an unlocked car, buys a locked one with
 * coins, or opens the coin purchase when coins fall short. The chosen car is set on the player and
 * saved as lastCarName, and DoInitialize and each showing outside a run start on that car.
 * DoInitialize activates the panel while it sets up, then hides it; HandleShowCars slides it in.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Game;

public class StoreUI : PanelBase {
	/// <summary>
	/// The list order is the paging order. cars[0] is always granted at start, so the list must not
	/// be empty.
	/// </summary>
	public List<PlayerCar> cars = new List<PlayerCar>();
	
	public Button buyButton;	
	
	public Text CarName;	
	
	public StatsPanel statsPane;
	
	public Text currentCoinCoint;
	
	private int currentIndex;
	
	public PurchaseUI purchaseUI;
	
	private Vector2 startPosition;
	
	private UTweenMove moveIn;
	
	public override void DoInitialize ()
	{
		this.gameObject.SetActive(true);
		statsPane.gameObject.SetActive(true);
		
		GameEngine.engine.Data.PurchaseCar(cars[0]);
				
		currentIndex = GetLastCarIndext();
		
		SetLastCarModel();
		
		foreach(PlayerCar car in cars){
			// Any car with cost 0 or with saved car data is marked unlocked, and PurchaseCar runs
			// again for it.
			if(car.cost == 0 || GameEngine.engine.Data.GetCarData(car.name) != null){
				car.unlocked = true;
				GameEngine.engine.Data.PurchaseCar(car);	
			}
		}
		
		startPosition = (transform as RectTransform).anchoredPosition;
		
		moveIn = new UTweenMove(transform as RectTransform, 0, 1f);
		moveIn.PulseTo((transform as RectTransform).anchoredPosition, Vector2.zero);
		
		Hide ();
	}
	
	public override void DoUpdate (float delta)
	{
		if(!GameEngine.engine.AmazonBuild && this.gameObject.activeSelf){
			purchaseUI.UpdatePrice();
		}
	}
	
	void LateUpdate(){		
		if(currentCoinCoint.gameObject.activeSelf){
			currentCoinCoint.text = string.Empty+GameEngine.engine.Data.coinCount;
		}
	}
	
	public override void HandleShowCars (GameEvent gameEvent)
	{
		if(!GameEngine.engine.AmazonBuild){
			purchaseUI.GenerateItem();
		}
		else{
			purchaseUI.gameObject.SetActive(false);
		}
		Show ();
		moveIn.ResetTween();
		(transform as RectTransform).anchoredPosition = startPosition;
		GameEngine.engine.uiManager.tweenEngine.AddTweenAction(moveIn);
		ShowStats();
		// Outside a run the page jumps back to the saved car; during a run it keeps the last page
		// viewed.
		if(!GameEngine.engine.InGame){
			currentIndex = GetLastCarIndext();
			setStoreIndex(currentIndex);
		}
	}
	
	public override void HandleshowInAppPurchases (GameEvent gameEvent)
	{
		// The in-app-purchase event opens the same store view.
		HandleShowCars(gameEvent);
	}
	
	public void buyCurrentItem(){
		if(cars[currentIndex].unlocked){
			SetLastCarModel();
			GameEngine.engine.audioManager.ButtonPressed.Play();
            closeStore();
		}
		else if(GameEngine.engine.Data.spendCoins(cars[currentIndex].cost)){
			cars[currentIndex].unlocked = true;
			
			setStoreIndex(currentIndex);
			
			GameEngine.engine.Data.PurchaseCar(cars[currentIndex]);
			GameEngine.engine.audioManager.CarBought.Play();
		}
		else if(!GameEngine.engine.AmazonBuild){
			// With the build flag off, a coin shortfall starts the barrel-of-coins purchase.
			GameEngine.engine.purchaseManager.BuyProductID (PurchaseManager.ANDROID_BARREL_OF_COINS);
		}
	}
	
	public void moveToNextItem(){
		if(cars.Count > currentIndex+1){
			// Paging stops at the ends with no wrap: with 3 cars, index 2 stays at 2.
			setStoreIndex(currentIndex+=1);
		}
		ShowStats();
		GameEngine.engine.audioManager.ButtonPressed.Play();
	}
	
	private void SetLastCarModel(){
		GameEngine.engine.player.setCarModel(cars[currentIndex]);
		GameEngine.engine.Data.lastCarName = cars[currentIndex].name;
		GameEngine.engine.Data.Save();
	}
	
	private int GetLastCarIndext(){
		for(int x = 0; x < cars.Count; x++){
			if(cars[x].name == GameEngine.engine.Data.lastCarName){
				return x;		
			}	
		}
		// Falls back to the first car when no name matches the saved one.
		return 0;
	}

	public void goBackToLastItem(){
		if(currentIndex > 0){
			setStoreIndex(currentIndex-=1);
		}
		ShowStats();
		GameEngine.engine.audioManager.ButtonPressed.Play();
	}
	
	public void setStoreIndex(int index){
		PlayerCar currentCar = cars[index];
		
		CarName.text = currentCar.name;
		
		if(statsPane.gameObject.activeSelf){
			statsPane.DisplayCarStats(currentCar);
		}

		if(!currentCar.unlocked){
			// The price or Use Car label goes to the first Text child of the button.
			buyButton.gameObject.GetComponentInChildren<Text>().text = string.Empty+currentCar.cost;
		}
		else{
			buyButton.gameObject.GetComponentInChildren<Text>().text = "Use Car";
		}
	}
	
	public void closeStore(){
		Hide();
		GameEngine.engine.AddSimpleEventToQueue(GameEvent.GameEventType.SHOW_MAIN_MENU);
		GameEngine.engine.audioManager.ButtonPressed.Play();
	}
	
	public void showMissions(){
		statsPane.gameObject.SetActive(false);
		// With the stats pane hidden, setStoreIndex updates only the name and button.
		setStoreIndex(currentIndex);
	}
	
	public void ShowStats(){
		statsPane.gameObject.SetActive(true);
		setStoreIndex(currentIndex);
	}
	
	public void StatusClicked(){
		ShowStats();
		GameEngine.engine.audioManager.ButtonPressed.Play();
	}
	
	public void MissionClicked(){
		showMissions();
		GameEngine.engine.audioManager.ButtonPressed.Play();
	}
}
