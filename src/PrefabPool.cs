/*
 * Keeps a separate name-keyed pool of instances. Add reuses a stored copy or instantiates a new
 * one, Remove stores or destroys copies, and generatePool pre-fills. Every instance the pool
 * creates carries a RuleTileTrigger.
 */
using UnityEngine;
using System.Collections.Generic;

public class PrefabPool
{
	/// <summary>
	/// Instances handed out by Add and not yet passed to Remove.
	/// </summary>
	public List<GameObject> Prefabs { get; set; }

	//Key : The name of the prefab
	//Value: The list of old values of that prefab
	public Dictionary<string, List<GameObject>> oldFabs;

	public PrefabPool ()
	{
		Prefabs = new List<GameObject>();
		oldFabs = new Dictionary<string, List<GameObject>>();
	}

	public GameObject Add(GameObject prefabToClone, Vector3 position, 
	                         float angle, float rotation, string type){
		
		GameObject newPrefab = null;
		// Stored copies are reused first-in first-out; the ObsticleScripts are reset and the copy
		// is repositioned, since it still holds its last state.
		if(oldFabs.ContainsKey(prefabToClone.name) && oldFabs[prefabToClone.name].Count > 0){
			newPrefab = oldFabs[prefabToClone.name][0];
			newPrefab.SetActive(true);
			foreach(ObsticleScript script in newPrefab.gameObject.GetComponentsInChildren<ObsticleScript>())
			{
				script.resetScript();
			}
			oldFabs[prefabToClone.name].RemoveAt(0);
			newPrefab.transform.position = position;
			newPrefab.transform.localEulerAngles = new Vector3(0, rotation, 0);
		}else{
			newPrefab = (GameObject)MonoBehaviour.Instantiate(prefabToClone, position, Quaternion.identity);
			newPrefab.transform.localEulerAngles = new Vector3(0, rotation, 0);
			newPrefab.AddComponent<RuleTileTrigger>();
		}
		// The name is reset to the prefab's name because Instantiate suffixes clones, and Add and
		// Remove look copies up by name.
		newPrefab.name = prefabToClone.name;
		Prefabs.Add(newPrefab);
		return newPrefab;
	}

	public void generatePool(GameObject poolObject, GameObject runtimePrefab)
	{
		if (!oldFabs.ContainsKey (poolObject.name)) {
			oldFabs.Add (poolObject.name, new List<GameObject>());
		}
		// Tops up with three new inactive copies under runtimePrefab whenever fewer than three are
		// stored, so a key holding 2 ends with 5.
		if(oldFabs[poolObject.name].Count < 3){
			for(int i = 0; i < 3; i++)
			{
			GameObject obj = (GameObject)MonoBehaviour.Instantiate (poolObject, Vector3.zero, Quaternion.identity);
				obj.name = poolObject.name;
				obj.AddComponent<RuleTileTrigger>();
				obj.SetActive(false);
				obj.transform.parent = runtimePrefab.transform;
				oldFabs[poolObject.name].Add(obj);
			}
		} 
	}

	public void Remove(GameObject prefab){
		if (!oldFabs.ContainsKey (prefab.name)) {
			oldFabs.Add(prefab.name, new List<GameObject>());
		}
		// At most four copies per name are kept; when four are already stored the prefab is
		// destroyed instead.
		if(oldFabs[prefab.name].Count < 4){
			Prefabs.Remove(prefab);
			prefab.SetActive(false);
			oldFabs[prefab.name].Add(prefab);
		}else{
			Prefabs.Remove(prefab);
			GameObject.Destroy(prefab);
		}
	}
}
