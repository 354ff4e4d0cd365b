/*
 * Publishes the Inspector terrains through a static array during Awake.
 */
using UnityEngine;

public class MapHolder : MonoBehaviour {
	
	public static Terrain[] terrains;
	public Terrain[] terrainsShow;

	void Awake(){
		terrains = terrainsShow;
	}
}
