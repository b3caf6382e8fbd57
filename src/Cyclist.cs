/*
 * Drives the player's unicycle each physics step. A touch on the right fifth of the screen ramps
 * forwardPower, and device tilt turns the body. A single WheelCollider gets motor torque, brake
 * and a friction stiffness taken from water depth or from the terrain textures under the wheel.
 * Triggers queue boost impulses, fire power-ups at ReplayLap opponents and pass out-of-bounds
 * rescues to LevelManager. LoadPlayerPrefs applies saved settings and equipment, and it must run
 * before racing because steering divides by sensitivity, which is zero until then.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Cyclist : MonoBehaviour
{
	//Public Variables
	public float PowerMultiplier = 5.0f;
	public float TopSpeed = 10.0f;
	public float leanZfactor = 300f;
	public float leanXfactor = 0.5f;
	public float revPitch = 1.0f;
	public float boostFactor = 150f;
	public float howDeepIsTooDeep = 1.7f;
	public float waterBrake = 50f;
	public bool showDebugText;
	public GameObject Engine1;
	public GameObject Engine2;
	public GameObject Engine3;
	public GameObject Unicycle1;
	public GameObject Unicycle2;
	public GameObject Unicycle3;
	public GameObject Unicycle4;
	public Transform Goose;
	public Transform AccelerateButton;
	public Material WhiteGoose;
	public Material GreyGoose;
	public Material BlackGoose;
	public Material GoldGoose;
	public AudioClip Engine1sound;
	public AudioClip Engine2sound;
	public AudioClip Engine3sound;
	public AudioClip honk;
	public AudioClip boost;
	public bool InWater{get{return transform.position.y < seaLevel;}}
	public bool InTooDeep{get{return transform.position.y < seaLevel - howDeepIsTooDeep;}}
	public bool PedalToMetal{get{return forwardPower > 0;}}
	
	//Private Variables
	private float forwardPower;
	private float steerPower;
	Rigidbody rb;
	GameObject meshes;
	goose_animation animScript;
	bool wasIdling = true;
	float wheelForce = 0;
	WheelCollider wheel;
	float seaLevel;
	Projector shadowProjector;
	Quaternion spRot;
	LevelManager levelManager;
	float sensitivity;
	public AudioClip engineBangAudio;
	bool applyBoost; bool honking = false;
	Vector2 terrFactors;
	TerrainData td;
	bool wasInWater;
	/// <summary>
	/// Grip stiffness per terrain texture name; unlisted textures add no grip, and Water applies
	/// whenever the rider is below seaLevel.
	/// </summary>
	Dictionary<string, float> mapGroundToGrip = new Dictionary<string, float>
	{
		{"Water", 0.3f},
		{"brick2", 1f},
		{"track", 0.5f},
		{"track2", 0.5f},
		{"grass", 0.3f},
		{"GoodDirt", 0.9f},
		{"Grass&Rock", 0.8f}
	};
	LapProgress myLapProgress;
	int powerupLayer = 12;
	ReplayLap[] opponents;
	bool boostAllowed;
	
	void Start()
	{
		boostAllowed = true;
		levelManager = GameObject.Find("/LocalScripts").GetComponent<LevelManager>();

		rb = GetComponent<Rigidbody>();
		wheel = GetComponent<WheelCollider>();
		meshes = GameObject.Find(name + "/Meshes");
		animScript = GetComponentInChildren<goose_animation>();
		myLapProgress = GetComponent<LapProgress>();
		
		wasIdling = true;
		wheelForce = 0;
		
		GameObject sea = GameObject.Find("/Daylight Simple Water");
		seaLevel = sea != null ? sea.transform.position.y : 0;
		
		applyBoost = false;
		honking = false;
		
		td = Terrain.activeTerrain.terrainData;
		terrFactors = new Vector2(td.alphamapWidth / td.size.x, td.alphamapHeight / td.size.z);
		wasInWater = InWater;
	}
	
	void FixedUpdate()
    {
		// Nothing runs outside the Running state, or after the race ends unless this is a time
		// trial.
		if(GameData.Instance.state != GameData.EGameState.Running || (myLapProgress.RaceOver && GameData.Instance.mode != GameData.EGameMode.TimeTrial)) return;
		
		Vector3 acc = Input.acceleration*90;
		// Tilt is scaled by 90 and divided by sensitivity, so a larger sensitivity gives less
		// turn; a tilt y of -0.5 at Med (1900) gives 45 / 1900 ≈ 0.024 per step.
		steerPower = -acc.y / sensitivity;
		GetPower();
		// Water quarters the drive, and torque is cut entirely above TopSpeed, so the rider can
		// only coast past it.
		float finalPower = InWater ? forwardPower / 4f : forwardPower;
		
		wheel.motorTorque = rb.velocity.magnitude > TopSpeed ? 0 : finalPower;
		transform.RotateAroundLocal(Vector3.up, steerPower);
		
		// Pitch climbs from revPitch at rest to revPitch + 2 at TopSpeed, for example from 1 to 3.
		audio.pitch = revPitch + (rb.velocity.magnitude / TopSpeed) * 2f;
		
		// The animation and the accelerate hint change only on transitions between idling and
		// driving, which wasIdling tracks.
		if(wasIdling && PedalToMetal)
		{
			animScript.AnimateMotion(true);
			AccelerateButton.renderer.enabled = false;
		}
		else if(!wasIdling && Mathf.Approximately(forwardPower,0))
		{
			animScript.AnimateMotion(false);
			AccelerateButton.renderer.enabled = true;
		}
		wasIdling = forwardPower <= 0;
		
		WheelHit wh;
		if(wheel.GetGroundHit(out wh))
		{
			if(wh.force > wheelForce)
			{
				wheelForce = wh.force;
			}
			
			if(wh.force > 300)
			{
				animScript.BounceMe();
			}
			
			WheelFrictionCurve w = wheel.forwardFriction;
			if(InWater)
			{
				// Speed is cut by a fifth only on the first grounded step after entering the
				// water.
				if(!wasInWater) rigidbody.velocity *= 0.8f;
				w.stiffness = mapGroundToGrip["Water"];
				wheel.brakeTorque = waterBrake;
			}
			else
			{
				wheel.brakeTorque = 0;
				if(wh.collider.GetType() == typeof(TerrainCollider))
				{
					TerrainCollider tc = wh.collider as TerrainCollider;
					// World x and z are scaled by alphamap texels per world unit to find the splat
					// sample under the contact point.
					int pixelX = (int)(wh.point.x * terrFactors.x);
					int pixelZ = (int)(wh.point.z * terrFactors.y);
					float[,,] splats = tc.terrainData.GetAlphamaps(pixelX, pixelZ, 1, 1);
					float weightingSum = 0;
					for(int i = 0; i < td.splatPrototypes.Length; i++)
					{
						if(mapGroundToGrip.ContainsKey(td.splatPrototypes[i].texture.name))
						{
							// Stiffness is each texture's grip weighted by its blend at that
							// point: 60% track and 40% grass give 0.6 × 0.5 + 0.4 × 0.3 = 0.42.
							weightingSum += mapGroundToGrip[td.splatPrototypes[i].texture.name] * splats[0,0,i];
						}
					}
					w.stiffness = weightingSum;
				}
				else
				{
					w.stiffness = 1f;
				}
			}
			// The same curve is used sideways and forwards, so grip limits turning as well as
			// driving.
			wheel.sidewaysFriction = w;
			wheel.forwardFriction = w;
		}
		// The body leans back with power and sideways against the steering; a steering value of
		// 0.024 gives about -7 degrees on z.
		meshes.transform.localEulerAngles = new Vector3(forwardPower*leanXfactor, 0, -steerPower*leanZfactor);
		
		wasInWater = InWater;
	}

	float GetPower()
	{
		float targetPower = 0;
		foreach(Touch t in Input.touches)
		{
			if(t.position.x > Screen.width * 0.8f)
			{targetPower = PowerMultiplier; break;}
		}
		if(!Mathf.Approximately(forwardPower,targetPower))
		{
			if(forwardPower > targetPower)
			{
				// Power moves toward the target at PowerMultiplier × 4 per second, so with 5 it
				// goes from zero to full in a quarter second and drops back just as fast.
				forwardPower = Mathf.Max(targetPower, forwardPower - Time.deltaTime*PowerMultiplier*4);
			}
			else
			{
				forwardPower = Mathf.Min(targetPower, forwardPower + Time.deltaTime*PowerMultiplier*4);
			}
		}
		// A boost queued by a trigger is applied here, inside the physics step, as a single
		// forward impulse.
		if(applyBoost)
		{
			levelManager.audio.PlayOneShot(boost);
			rigidbody.AddRelativeForce(new Vector3(0,0,boostFactor),ForceMode.Impulse);
			applyBoost = false;
		}
		
		return forwardPower;
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.layer == powerupLayer)
		{
			if(opponents == null)
			{
				// The opponents' ReplayLap components are gathered once, on the first power-up
				// hit.
				opponents = new ReplayLap[levelManager.GetOpponents.Length];
				int ix = 0;
				foreach(GameObject go in levelManager.GetOpponents)
				{
					opponents[ix++] = go.GetComponent<ReplayLap>();
				}
			}

			// Even odds: either every opponent shrinks, or a spanner hits whichever of the first
			// two opponents has the greater progress.
			if(UnityEngine.Random.value <= 0.5f)
			{
				foreach(ReplayLap rLap in opponents)
				{
					rLap.WeaponHit(EWeaponType.Shrink);
				}
			}
			else
			{
				int leader = levelManager.GetOpponents[0].GetComponent<LapProgress>().GetProgress > levelManager.GetOpponents[1].GetComponent<LapProgress>().GetProgress ? 0 : 1;
				opponents[leader].WeaponHit(EWeaponType.Spanner);
				audio.PlayOneShot(engineBangAudio);
			}
			return;
		}

		switch(other.transform.parent.name)
		{
		case "Boost":
			if(boostAllowed)
			{
				applyBoost = true;
				boostAllowed = false;
				// Further pads are ignored until AllowBoosts runs 0.8 s later.
				Invoke("AllowBoosts", 0.8f);
			}
			break;
		case "OutOfBounds":
			Debug.Log("Hit out of bounds collider");
			Vector3 pos;
			Quaternion rot;
			myLapProgress.GetRescueDetails(out pos, out rot);
			levelManager.GoneOutOfBounds(pos,rot);
			break;
		}

	}

	void AllowBoosts()
	{
		boostAllowed = true;
	}
	
	void OnCollisionEnter(Collision col)
	{
		// Only one honk plays at a time when bumping objects whose names start with AI; the flag
		// clears after the clip's length.
		if(col.gameObject.name.StartsWith("AI") && !honking)
		{			
			honking = true;
			levelManager.audio.PlayOneShot(honk);
			Invoke("HonkEnded", honk.length);
		}
	}

	void HonkEnded()
	{
		honking = false;
	}

	/// <summary>
	/// Locks the wheel and restores the idle pose and pitch so a disabled rider stands still.
	/// OnEnable then releases the brake and resets wasIdling, so driving again restarts the
	/// animation.
	/// </summary>
	void OnDisable()
	{
		if(wheel)
		{
			wheel.motorTorque = 0.0f;
			wheel.brakeTorque = 100.0f;
		}
		
		if(meshes)meshes.transform.localEulerAngles = Vector3.zero;
		
		if(animScript)animScript.AnimateMotion(false);
		
		if(audio)audio.pitch = revPitch;
	}
	
	void OnEnable()
	{
		if(wheel)wheel.brakeTorque = 0.0f;
		wasIdling = true;
	}
	
	public void EnableSound(bool enable)
	{
		foreach(AudioSource a in GetComponentsInChildren<AudioSource>())
		{
			a.enabled = enable;
		}
	}
	
	/// <summary>
	/// Applies saved settings: steering sensitivity, particle rate, and which engine, unicycle,
	/// outfit and weight are shown, along with the top speed, drag and mass they set. An unknown
	/// saved string leaves that setting as it was.
	/// </summary>
	public void LoadPlayerPrefs()
	{
		ParticleSystem ps = GetComponentInChildren<ParticleSystem>();
		
		int curr;
		string strValue = PlayerPrefs.GetString("Sensitivity", "Med");
		switch(strValue)
		{
			case "Low":
				sensitivity = 2700;
				break;
			case "Med":
				sensitivity = 1900;
				break;
			case "High":
				sensitivity = 1150;
				break;
		}
		
		curr = PlayerPrefs.GetInt("Particles", 3);
		
		switch(curr)
		{
		case 0: //Off
			ps.enableEmission = false;
			break;
		case 1: //Low
			ps.enableEmission = true;
			ps.emissionRate = 25;
			break;
		case 2:
			ps.enableEmission = true;
			ps.emissionRate = 25;
			break;
		case 3: //High
			ps.enableEmission = true;
			ps.emissionRate = 50;
			break;
		}
		
		// All models are hidden first so that only the chosen engine and unicycle end up visible.
		Unicycle1.SetActiveRecursively (false);
		Unicycle2.SetActiveRecursively (false);
		Unicycle3.SetActiveRecursively (false);
		Unicycle4.SetActiveRecursively (false);
		Engine1.SetActiveRecursively (false);
		Engine2.SetActiveRecursively (false);
		Engine3.SetActiveRecursively (false);

		strValue = PlayerPrefs.GetString("CurrentEngine", "Engine1");
	
		switch(strValue)
		{
		case "Engine1":
			Engine1.SetActiveRecursively(true);
			transform.audio.clip = Engine1sound;
			transform.audio.Play();
			TopSpeed = 14;
			break;
		case "Engine2":
			Engine2.SetActiveRecursively(true);
			transform.audio.clip = Engine2sound;
			transform.audio.Play();
			TopSpeed = 14.2f;
			break;
		case "Engine3":
			Engine3.SetActiveRecursively(true);
			transform.audio.clip = Engine3sound;
			transform.audio.Play();
			TopSpeed = 14.4f;
			break;
		}

		strValue = PlayerPrefs.GetString("CurrentUnicycle", "Unicycle1");
		switch(strValue)
		{
		case "Unicycle1":
			// Set up some unique characteristics for each unicycle
			Unicycle1.SetActiveRecursively(true);
			transform.rigidbody.drag = 0.25f;
			break;
		case "Unicycle2":
			Unicycle2.SetActiveRecursively(true);
			transform.rigidbody.drag = 0.23f;
		break;
		case "Unicycle3":
			Unicycle3.SetActiveRecursively(true);
			transform.rigidbody.drag = 0.21f;
			break;
		case "Unicycle4":
			Unicycle4.SetActiveRecursively(true);
			transform.rigidbody.drag = 0.19f;
			break;
		}

		strValue = PlayerPrefs.GetString("CurrentOutfit", "Outfit1");
		switch(strValue)
		{
		case "Outfit1":
			Goose.renderer.material = WhiteGoose;
			break;
		case "Outfit2":
			Goose.renderer.material = BlackGoose;
		break;
		case "Outfit3":
			Goose.renderer.material = GreyGoose;
			break;
		case "Outfit4":
			Goose.renderer.material = GoldGoose;
			break;
		}

		strValue = PlayerPrefs.GetString("CurrentWeight", "Weight1");
		
		switch(strValue)
		{
		case "Weight1":
			transform.rigidbody.mass = 1;
			break;
		case "Weight2":
			transform.rigidbody.mass = 0.975f;
			break;
		case "Weight3":
			transform.rigidbody.mass = 0.95f;
			break;
		case "Weight4":
			transform.rigidbody.mass = 0.925f;
			break;
		}
		
		// A saved sound value of 1 means muted; a missing value reads as 0, so sound plays.
		audio.mute = PlayerPrefs.GetInt("sound") == 1;
	}
}
