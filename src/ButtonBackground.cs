/*
 * Moves itself just behind its parent, 1% of the camera-to-parent distance further from the
 * camera. It then paints itself with a material built from a one-pixel texture of bgColour.
 */
using UnityEngine;

public class ButtonBackground : MonoBehaviour {
	
	public Color bgColour = Color.red;
	
	// Use this for initialization
	void Start ()
	{
		transform.position = transform.parent.position + (transform.parent.position - Camera.main.transform.position) * 0.01f;
		GetComponent<Renderer>().material = GetSimpleMaterial(bgColour);
	}
	
	private Material GetSimpleMaterial(Color c)
	{
		Texture2D tex = new Texture2D(1,1,TextureFormat.ARGB32, false);
		tex.SetPixel(0,0,c);
		tex.Apply();
		return new Material(Shader.Find("Mobile/Diffuse")) {mainTexture = tex};
	}
}
