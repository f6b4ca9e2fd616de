// Stand-in for ImageEffectBase from Unity's Standard Assets: it hands its subclass the effect's material.
using UnityEngine;

public class ImageEffectBase : MonoBehaviour
{
	Material effectMaterial;

	protected Material material => effectMaterial ??= new Material();
}
