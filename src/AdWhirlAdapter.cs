using UnityEngine;

public class AdWhirlAdapter : MonoBehaviour
{
#if UNITY_EDITOR
	public bool bannerOnTop;
	 public string publisherId = "YOUR_ADWHIRL_PUBLISHER_ID";



    void Start()
	{
	}
	
#else
	[SerializeField]
	public bool bannerOnTop;
	[SerializeField]
	public string publisherId = "YOUR_ADWHIRL_PUBLISHER_ID";
		
	void Start()
	{
	}
#endif
}
