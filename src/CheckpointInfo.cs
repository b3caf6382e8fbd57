/*
 * Orders the track's checkpoint colliders: StartFinish first, then those whose names end in a
 * number, in numeric order. It builds a vertical plane for each and a running distance table. With
 * these it converts between a Progress (lap, last checkpoint, distance past it) and a single
 * distance raced, so riders can be compared or placed on the line between checkpoints.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public class CheckpointInfo
{
	//Construction
	public CheckpointInfo()
	{
		Collider[] cps = GameObject.Find("/Checkpoints").GetComponentsInChildren<Collider>();
		List<string> names = new List<string>(cps.Length);
		validCheckpoints = new SortedDictionary<int, Collider>();
		highest = 0;
		foreach(Collider cp in cps)
		{
			names.Add(cp.name);
			// Only the trailing digits count, so Checkpoint3 and CP3 clash; a duplicate is logged
			// and the one met later is dropped.
			if(rxTrailingInteger.IsMatch(cp.name))
			{
				int thisCP = int.Parse(rxTrailingInteger.Match(cp.name).Value);
				highest = Mathf.Max(highest, thisCP);
				if(validCheckpoints.ContainsKey(thisCP))
				{
					Debug.LogError("Checkpoints are ordered by the trailing digit. These must be unique.");
				}
				else
				{
					validCheckpoints.Add(thisCP, cp);
				}
			}
			else if(cp.name == "StartFinish")
			{
				sfLine = cp;
			}
		}
		
		CheckPoints = new Collider[validCheckpoints.Count + 1];
		int i = 0;
		CheckPoints[i++] = sfLine;
		foreach(KeyValuePair<int, Collider> p in validCheckpoints)
		{
			CheckPoints[i++] = p.Value;
		}
		
		CheckPlanes = new Plane[CheckPoints.Length];
		for(i = 0; i < CheckPlanes.Length; i++)
		{
			Quaternion yaw = Quaternion.identity;
			yaw.eulerAngles = new Vector3(0f, CheckPoints[i].transform.rotation.eulerAngles.y,0f);
			CheckPlanes[i] = new Plane(yaw * Vector3.forward, CheckPoints[i].transform.position);
		}
		
		if(cpDistance == null)
		{
			// Holds cumulative straight-line distances between checkpoints, plus one extra entry
			// closing the loop back to the start, so the last entry is the lap length. Start, A
			// and B spaced 10, 15 and 20 apart give 0, 10, 25, 45, and lap 2, checkpoint 1, 3 past
			// it is raced distance 45 + 10 + 3 = 58.
			cpDistance = new float[CheckPoints.Length + 1];
			for(i = 0; i < CheckPoints.Length; i++)
			{
				if(i < 1)cpDistance[i] = 0;
				else
				{
					cpDistance[i] = cpDistance[i-1] + (CheckPoints[i].transform.position - CheckPoints[i-1].transform.position).magnitude;
				}
			}
			cpDistance[i] = cpDistance[i-1] + (CheckPoints[0].transform.position - CheckPoints[i-1].transform.position).magnitude;
		}
	}



	//Members
	public int FinalCheckpointNumber
	{
		get{return highest;}
	}
	
	public float AsDistanceRaced(Progress p)
	{
		if(p.Lap < 1)return 0;
		
		float lapDistance = (p.Lap < 2) ? (0) : (((p.Lap-1) * cpDistance[cpDistance.Length-1]));
		if(p.Checkpoint > (cpDistance.Length - 1))
		{Debug.Log("Poo");return 0;}
		return lapDistance + cpDistance[p.Checkpoint] + p.Distance;
	}
	
	public Progress AsProgress(float distanceRaced)
	{
		Progress retval = new Progress(1, 0, 0);
		// Works as the inverse of AsDistanceRaced: whole laps are subtracted first, then the first
		// table entry after the start not below the remainder ends the segment. So 58 becomes lap 2
		// with remainder 13, which is checkpoint 1 and 3 past it.
		while(distanceRaced > cpDistance[cpDistance.Length-1])
		{
			retval.Lap++;
			distanceRaced -= cpDistance[cpDistance.Length-1];
		}
		
		int i = 1;
		while(distanceRaced > cpDistance[i])
		{
			i++;
		}
		retval.Checkpoint = i - 1;
		retval.Distance = distanceRaced - cpDistance[i-1];
		
		return retval;
	}
	
	public Vector3 PositionOnRaceLine(Progress p)
	{
		int thisCP = p.Checkpoint;
		int nextCP = (thisCP + 1)%CheckPoints.Length;
		return Vector3.Lerp(CheckPoints[thisCP].transform.position, CheckPoints[nextCP].transform.position, p.Distance/(CheckPoints[thisCP].transform.position-CheckPoints[nextCP].transform.position).magnitude);
	}



	//Private Variables
	int highest;
	SortedDictionary<int, Collider> validCheckpoints;
	public Collider[] CheckPoints;
	Collider sfLine;
	public Plane[] CheckPlanes;
	float[] cpDistance;
	Regex rxTrailingInteger = new Regex(@"\d+$");
}
