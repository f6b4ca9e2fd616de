/*
 * Unity component holding one public UI Text reference, used for a title.
 */
using UnityEngine.UI;
using UnityEngine;

public class AchievementSlot : MonoBehaviour
{

	public Text title;
	
}
