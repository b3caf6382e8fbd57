/*
 * Builds a test floor of default 10-unit planes in a square grid around the origin, each with a
 * random tint; numTiles 5 gives x and z from -5 to 4, so 100 tiles.
 */
using UnityEngine;

public class BlankLevel : MonoBehaviour {
	
	public int numTiles = 5;
	public Texture groundTex;
	
	// Use this for initialization
	void Start () {
		for(int x = -numTiles; x < numTiles; x++)
		{
			for(int z = -numTiles; z < numTiles; z++)
			{
				GameObject tile = GameObject.CreatePrimitive(PrimitiveType.Plane);
				if(groundTex != null)
				{
					tile.renderer.sharedMaterial.mainTexture = groundTex;
				}
				tile.transform.position = new Vector3(x*10,0,z*10);
				tile.name = string.Format("Plane: {0},{1}",x,z);
				tile.renderer.material.color = new Color(Random.value,Random.value,Random.value);
			}
		}
	}
}
