/*
 * A Unity component that holds a public list of GameObject prefabs, which starts empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class PrefabContainer : MonoBehaviour {

    public List<GameObject> prefabs = new List<GameObject>();    
}
