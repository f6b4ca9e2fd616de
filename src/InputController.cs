/*
 * Abstract base that turns keyboard and touch input into overridable callbacks, all empty by
 * default. checkInput polls arrow keys first, then the first touch. A new touch counts as
 * swipeLeft or swipeRight depending on which half of the screen it lands in.
 */
using UnityEngine;


public abstract class InputController : MonoBehaviour 
{	
	Vector2 startPos;
	/// <summary>
	/// Integer division of the screen size, taken when the component is constructed; on a 1080×1920
	/// screen the thresholds are 192 px vertically and 216 px horizontally.
	/// </summary>
	float minSwipeDistY = Screen.height/10;
	float minSwipeDistX = Screen.width/5;

	public void checkInput()
	{
		checkKeyboardInput ();
		checkTouchInput ();
	}

	private void checkTouchInput()
	{
		if (Input.touches.Length > 0) {
			Touch t = Input.touches [0];
			// Only the Began phase fires, so a held touch triggers one callback.
			if(t.phase == TouchPhase.Began)
			{
				// A touch at x = 540 on a 1080-wide screen is not below 540, so it counts as
				// right.
				if(t.position.x < Screen.width/2)
					swipeLeft();
				else
					swipeRight ();
			}
		}
	}

	private void checkKeyboardInput()
	{
		// With else-if, left wins when both arrows go down in the same frame.
		if (Input.GetKeyDown (KeyCode.LeftArrow))
			leftKey ();
		else if (Input.GetKeyDown (KeyCode.RightArrow))
			rightKey ();
	}
	
	/// <summary>
	/// Vertical and horizontal travel between Began and Ended are judged separately, so a diagonal
	/// swipe past both thresholds fires one vertical and one horizontal callback.
	/// </summary>
	private void checkSwipeInput()
	{
		if (Input.touches.Length > 0) {
			Touch t = Input.touches [0];
			switch (t.phase) {
			case TouchPhase.Began:
				startPos = t.position;
				break;
				
			case TouchPhase.Ended:
				float swipeDist = (new Vector3 (0, t.position.y, 0) - new Vector3 (0, startPos.y, 0)).magnitude;
				if (swipeDist > minSwipeDistY) {				
					if (Mathf.Sign (t.position.y - startPos.y) > 0)
						swipeUP ();
					else
						swipeDown ();
				}

				swipeDist = (new Vector3 (t.position.x, 0, 0) - new Vector3 (startPos.x, 0, 0)).magnitude;
				if (swipeDist > minSwipeDistX) {                
					if (Mathf.Sign (t.position.x - startPos.x) > 0)
						swipeRight ();
					else
						swipeLeft ();
				}               
				
				break;
			}
		}
	}
	protected virtual void downKey()
	{		
	}
	protected virtual void upKey()
	{		
	}
	protected virtual void leftKey()
	{	
	}
	protected virtual void rightKey()
	{	
	}
	protected virtual void swipeLeft()
	{				
	}
	protected virtual void swipeRight()
	{				
	}
	protected virtual void swipeUP()
	{				
	}
	protected virtual void swipeDown()
	{				
	}
}
