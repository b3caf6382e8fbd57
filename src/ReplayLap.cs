using UnityEngine;

public enum EWeaponType { Shrink, Spanner }

public class ReplayLap : MonoBehaviour
{
	float timer;
	int animIx;
	LapRecorder.SnapShot[] animData;
	bool running;

	goose_animation animScript;
	public float penaltyTimer;
	GameObject meshes;
	Vector3 lastPosition,
		leaning = new Vector3(13, 0, 0);
	float lastTime;
	CCText label;
	LapProgress playerProgress, myProgress;
	bool hitByWeapon;
	public AudioClip badEngineAudio, shrinkAudio, growAudio;
	AudioClip normalEngineAudio;
	public float labelHideDistance = 1, labelShowDistance = 2;
	ParticleSystem ps;
	float timeModifier = 1;

	GameData GI
	{
		get { return GameData.Instance; }
	}

	void Start()
	{
		playerProgress = GameObject.FindGameObjectWithTag("Player").GetComponent<LapProgress>();
		ps = GetComponentInChildren<ParticleSystem>();
		myProgress = gameObject.GetComponent<LapProgress>();
		label = GetComponentInChildren<CCText>();
		animScript = GetComponentInChildren<goose_animation>();
		meshes = GameObject.Find(string.Format("/{0}/Meshes", name));

		LoadPlayerPrefs();

		penaltyTimer = 0;

		if (audio != null)
		{
			audio.pitch = 0.88f;
			normalEngineAudio = audio.clip;
		}

		GetReady();
	}

	void OnEnable()
	{
		GI.opponentNameChanged += new OpponentNameChangedEvent(OpponentNameChanged);
	}

	void OnDisable()
	{
		GI.opponentNameChanged -= new OpponentNameChangedEvent(OpponentNameChanged);
	}

	public void GetReady()
	{
		if (label != null)
			label.enabled = GI.multiplayerLap.LapTime() > 0;
		if (GI.multiplayerLap != null)
		{
			animData = GI.multiplayerLap;
			label.Text = GI.multiplayerOpponentName;
		}
		else if (name == "Ghost")
		{
			animData = GI.ghostLap;
		}
		else
		{
			animData = GI.LoadMyLapData(name);	// hopefully this is set to correct track.
		}
		if (animData.Length < 1)
		{
			gameObject.SetActiveRecursively(false);
			return;
		}
		timer = 0;
		animIx = 0;

		transform.position = animData[0].position;
		transform.rotation = animData[0].orientation;
		lastPosition = transform.position;
	}

	public void Go()
	{
		running = true;
		if (animScript != null)
		{
			animScript.AnimateMotion(true);
			meshes.transform.localEulerAngles = leaning;
		}
		if (audio != null)
		{
			InvokeRepeating("AudioUpdate", 0f, 0.4f);
			lastTime = Time.timeSinceLevelLoad;
		}
		CancelInvoke("SlowDown");
		if (GI.mode != GameData.EGameMode.TimeTrial)
			InvokeRepeating("SlowDown", 1f, 1f);

	}

	void Update()
	{
		if (!running) return;

		float deltaTime = Time.deltaTime * timeModifier;

		if (penaltyTimer > 0f)
		{
			penaltyTimer -= Time.deltaTime;
			deltaTime *= 0.6f;	// 60% speed only...
		}

		timer += deltaTime;
		while (timer > animData[animIx].timeStamp)
		{
			if (animIx < animData.Length - 1)
			{
				animIx++;
			}
			else
			{
				running = false;
				transform.position = animData[animIx].position;
				transform.rotation = animData[animIx].orientation;

				if (animScript != null)
				{
					animScript.AnimateMotion(false);
					meshes.transform.localEulerAngles = Vector3.zero;
				}
				return;
			}
		}

		LapRecorder.SnapShot current = animData[animIx - 1];
		LapRecorder.SnapShot next = animData[animIx];
		float lerp = (timer - current.timeStamp) / (next.timeStamp - current.timeStamp);
		transform.position = Vector3.Lerp(current.position, next.position, lerp);
		transform.rotation = Quaternion.Lerp(current.orientation, next.orientation, lerp);
	}

	void LateUpdate()
	{
		if (label != null && label.enabled)
		{
			label.transform.rotation = Camera.main.transform.rotation;
			Color c = label.Color;
			float dist = Mathf.Abs(Vector3.Distance(label.transform.position, Camera.main.transform.position));
			c.a = Mathf.InverseLerp(labelHideDistance, labelShowDistance, dist);
			label.Color = c;
		}
	}

	private void OpponentNameChanged(string oppo)
	{
		if (label != null && label.enabled)
		{
			label.Text = oppo;
		}
	}

	void AudioUpdate()	// called to set engine sound rather than by physics, unreliable speed in update.
	{
		float periodTime = Time.timeSinceLevelLoad - lastTime;

		float spd = (transform.position - lastPosition).magnitude / periodTime;

		audio.pitch = 1f + (spd / 14f) * 2f;

		lastPosition = transform.position;
		lastTime = Time.timeSinceLevelLoad;
	}

	public void LoadPlayerPrefs()	// explicit call
	{
		ParticleSystem particleSystem = GetComponentInChildren<ParticleSystem>();
		int iLevel = PlayerPrefs.GetInt("Particles", 3);
		switch (iLevel)
		{
			case 0:
			case 1:
				particleSystem.enableEmission = false;	// this is explicit in the prefab, it does not seem you can cane in the prefab...
				break;
			case 2:
				particleSystem.enableEmission = true;
				particleSystem.emissionRate = 25;
				break;
			case 3:
				particleSystem.enableEmission = true;
				particleSystem.emissionRate = 50;
				break;
		}
		if (audio != null)
		{
			audio.mute = PlayerPrefs.GetInt("sound") == 1;
		}
	}

	void OnCollisionEnter(Collision col)
	{
		penaltyTimer = 0.5f + Random.Range(0f, 0.5f);
		Debug.Log(string.Format("{0} hit collider {1}", name, col.gameObject.name));
	}

	/// <summary>
	/// Replays are cool, but sometimes you were just better at this section in a particular lap. Or perhaps there was
	/// some randomness affecting your performance like rain or hitting a yellow duck obstacle. What we need to do is
	/// make the ai replay forward as quick as the previous lap, but if you are too far ahead, they will slow down
	/// to simulate them getting left behind. If they pass you they wont slow down!
	/// </summary>
	void SlowDown()
	{
		// if you have passed them then return.
		if (playerProgress.GetProgress > myProgress.GetProgress)
		{
			timeModifier = 1f;
			return;
		}

		float distance = Vector3.Distance(transform.position, playerProgress.transform.position);

		if (distance < 25)
		{
			timeModifier = 1f;
			return;
		}

		distance = Mathf.Min(100f, distance) / 100f;	// normalise it (slow down up to 100m away from us, beyond that slow by max amount)

		timeModifier = Mathf.Lerp(0.6f, 1f, 1f - distance);

	}

	/// <summary>
	/// When they are hit with something we need to do various things.
	/// For shrinking - we play an animation & sound in reverse.
	/// </summary>
	/// <param name="t">weapon type</param>
	public void WeaponHit(EWeaponType t)
	{
		CancelInvoke("AudioUpdate");
		CancelInvoke("SlowDown");
		timeModifier = 0.5f;
		switch (t)
		{
			case EWeaponType.Shrink:

				audio.Stop();
				audio.pitch = 1f;
				audio.PlayOneShot(shrinkAudio);
				animation["NormalToSmallToNormal"].time = 0;
				animation["NormalToSmallToNormal"].speed = 1;
				animation.Play();

				Invoke("StartGrow", Random.Range(2f, 3.5f));
				break;

			case EWeaponType.Spanner:
				audio.clip = badEngineAudio;
				audio.Play();
				ps.startColor = Color.black;
				ps.startLifetime = 1;
				ps.startSize = 1;
				audio.pitch = 1f;
				Invoke("EndSpanner", Random.Range(2.5f, 4f));
				break;
		}
	}

	void StartGrow()
	{
		animation["NormalToSmallToNormal"].time = 0.9999f;
		animation["NormalToSmallToNormal"].speed = -1;
		animation.Play();
		InvokeRepeating("AudioUpdate", 1f, 0.4f);
		InvokeRepeating("SlowDown", 1, 1);
	}

	void EndOfAnim()
	{
		if (animation["NormalToSmallToNormal"].speed < 0)
		{
			audio.pitch = 1f;
			audio.PlayOneShot(growAudio);
			timeModifier = 1;
		}
		else
		{
			audio.pitch = 4f;
			audio.Play();
		}
	}

	void EndSpanner()
	{
		audio.clip = normalEngineAudio;
		audio.Play();
		InvokeRepeating("AudioUpdate", 0.4f, 0.4f);
		InvokeRepeating("SlowDown", 1, 1);
		ps.startColor = Color.white;
		ps.startLifetime = 0.25f;
		ps.startSize = 0.4f;
		timeModifier = 1;
		audio.pitch = 0.88f;
	}
}
