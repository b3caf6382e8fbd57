/*
 * Fades the material's alpha linearly from 1 to 0 over fadeTime while drifting up and right, then
 * destroys the object.
 */
using UnityEngine;

public class BillEarnedFader : MonoBehaviour
{
	public float fadeTime = 2.5f;
	private float lifeTimer;
	
	
	// Update is called once per frame
	void Update ()
	{
		lifeTimer += Time.deltaTime;
		if(lifeTimer > fadeTime)
		{
			Destroy(gameObject);
		}
		renderer.material.color = new Color(1,1,1,1-(lifeTimer/fadeTime));
		transform.position += new Vector3(0.005f,0.005f,0f);
	}
}
