using UnityEngine;


public class PowerUpManager : MonoBehaviour
{
	public GameObject pfPowerUp;

	LapProgress[] aiProgress;
	LapProgress playerProgress;

	float secondsTrailing;
	GameObject powerUpMarker;
	float powerUpTimer;

	void Start()
	{
		enabled = false;	// dont run until asked...
	}

	public void StartWork(GameObject[] oppos)
	{
		secondsTrailing = 0;
		powerUpTimer = 0;

		aiProgress = new LapProgress[oppos.Length];
		int ix = 0;
		foreach (GameObject o in oppos)
		{
			aiProgress[ix++] = o.GetComponent<LapProgress>();
		}
		playerProgress = GameObject.FindGameObjectWithTag("Player").GetComponent<LapProgress>();

		enabled = true;

		InvokeRepeating("PlacePowerUp", 1, 1);
	}
	/// <summary>
	/// Once every second we decide whether or not to add a powerup into the race.
	/// </summary>
	private void PlacePowerUp()
	{
		if (powerUpTimer > 0)
		{
			powerUpTimer--;
			if (powerUpTimer <= 0)
			{
				RemoveMarker();
			}
			return;
		}

		if (aiProgress[0].gameObject.transform.localScale.x < 1)
			return;

		Progress fastest = aiProgress[0].GetProgress;
		for (int i = 1; i < aiProgress.Length; i++)
		{
			if (aiProgress[i].GetProgress > fastest)	// is this enemy closer to the finish line / has he completed more laps...
			fastest = aiProgress[i].GetProgress;
		}

		if (playerProgress.GetProgress < fastest)
		{
			secondsTrailing++;
		}
		else
		{
			secondsTrailing = 0.25f;	// refill so you are more likely to get another if you get it quickly on the next lap
		}

		if(Random.value < secondsTrailing / 30f)
		{
			CheckpointInfo info = playerProgress.cpi;

			Vector3 vPos = info.PositionOnRaceLine( info.AsProgress (info.AsDistanceRaced(playerProgress.GetProgress) + Random.Range(30f, 80f)));

			int cp1 = playerProgress.GetProgress.Checkpoint;
			int cp2 = (cp1 + 1) % info.CheckPoints.Length;

			Vector3 cp2Pos = info.CheckPoints[cp2].transform.position, cp1Pos = info.CheckPoints[cp1].transform.position;

			float fCPLength = (cp2Pos - cp1Pos).magnitude;

			float fTrackWidth = Mathf.Lerp(info.CheckPoints[cp1].transform.localScale.x, info.CheckPoints[cp2].transform.localScale.x, playerProgress.GetProgress.Distance /fCPLength ) * 5;

			Vector3 perpCPVec = Vector3.Cross(Vector3.up, cp2Pos - cp1Pos).normalized;
			perpCPVec *= fTrackWidth * .5f;

			Vector3 trackSide1 = vPos - perpCPVec;
			Vector3 trackSide2 = vPos + perpCPVec;

			vPos = Vector3.Lerp(trackSide1, trackSide2, Random.value);

			RaycastHit hit;
			if (Physics.Raycast(vPos + new Vector3(0f, 20, 0), Vector3.down, out hit))
			{
				vPos = hit.point + new Vector3(0f, 1f, 0f);
			}

			powerUpMarker = Instantiate(pfPowerUp, vPos, Quaternion.identity) as GameObject;
			powerUpMarker.name = string.Format("PowerUp odds: {0:f1} in 30", secondsTrailing);

			PowerUpMarker pm = powerUpMarker.GetComponent<PowerUpMarker>();
			pm.markerHitEvent += (GameObject sender) => {
				if (sender == powerUpMarker) RemoveMarker();	// a second collider of the rider hits it again in the same step
			};

			powerUpTimer = 12;	// lasts 12 seconds if u dont want it... gone!
		}
	}

	private void RemoveMarker()
	{
		powerUpTimer = 0;
		secondsTrailing = 0f;
		PowerUpMarker pow = powerUpMarker.GetComponent<PowerUpMarker>();
		if(pow != null) pow.GoAway();
		powerUpMarker = null;
	}

	void OnDisable()
	{
		CancelInvoke("PlacePowerUp");
	}
}
