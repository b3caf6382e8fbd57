/*
 * Runs a fixed sequence of named, timed states, advanced by calling Update once per frame; callers
 * then read CurrentStateName, Progress and StateChanged. Time left over when a state ends is
 * carried into the next state, and after the last state the name becomes END. State times are
 * decremented in place, so one instance runs its sequence only once.
 */
using UnityEngine;

public class TimedStateMachine
{
	public struct StateDetail
	{
		public string name;
		public float time;
	}
	StateDetail[] states;

	int stateIndex;
	string lastStateName;	// records last state so we can see if a transition has occured...
	bool firstCall;

	float currentTarget, currentProgress;


	public TimedStateMachine(string[] nameTimePairs)
	{
		firstCall = true;
		lastStateName = string.Empty;
		stateIndex = 0;

		// Needs an even, non-zero number of alternating names and second values. Otherwise states
		// stays null and CurrentStateName reports END.
		if (nameTimePairs.Length < 2 || (nameTimePairs.Length & 1) == 1)
		{
			Debug.LogWarning("TimedStateMachine: invalid constructor parameters");
			Debug.Break();
			return;
		}

		states = new StateDetail[nameTimePairs.Length / 2];

		for (int i = 0; i < nameTimePairs.Length; i += 2)
		{
			StateDetail sd;
			sd.name = nameTimePairs[i];
			sd.time = float.Parse(nameTimePairs[i + 1]);
			states[i / 2] = sd;
		}
		currentTarget = states[0].time;

	}

	public string CurrentStateName
	{
		get
		{
			if (states == null || stateIndex > states.Length - 1)
				return "END";
			return states[stateIndex].name;
		}
	}
	public float Progress
	{
		get
		{
			if (currentTarget <= 0) return 0;
			return currentProgress / currentTarget;
		}
	}

	public bool StateChanged()
	{
		if (firstCall)
		{
			firstCall = false; return true;
		}
		// lastStateName holds the state at the start of the latest Update, so this reports a
		// transition made during that Update.
		return lastStateName != CurrentStateName;
	}

	/// <summary>
	/// You call this once per frame to update the state machine.
	/// </summary>
	public void Update()
	{
		if (stateIndex > states.Length - 1 || stateIndex < 0)
		{
			Debug.LogWarning("Oh no!!");
			return;
		}


		lastStateName = states[stateIndex].name;
		states[stateIndex].time -= Time.deltaTime;
		currentProgress += Time.deltaTime;

		// Example: with states A=1 and B=2, a 1.5-second frame leaves A at -0.5. B then starts
		// with 1.5 seconds left and currentProgress 0.5, giving a Progress of 0.25.
		while (states[stateIndex].time <= 0)
		{
			float negativeOverRun = states[stateIndex].time;
			currentProgress = Mathf.Abs(negativeOverRun);

			stateIndex++;
			if (stateIndex < states.Length)
			{
				currentTarget = states[stateIndex].time;
				states[stateIndex].time += negativeOverRun;
			}
			else
			{
				// Past the last state, stateIndex equals Length and the name becomes END. Progress
				// is pinned to 1, and later Updates only log a warning.
				states[stateIndex - 1].time = 1;	// reset last state.
				currentProgress = currentTarget;
				break;	// at last state of machine...
			}
		}
	}

	public void SetToEndState()
	{
		stateIndex = states.Length - 1;
		// The negative time makes the next Update finish this state and move to END.
		states[stateIndex].time = -1;
	}
}
