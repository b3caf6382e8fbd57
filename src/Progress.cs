using System;

/// <summary>
/// We might need a new system to measure progress around the track. Simple distance travelled was ok, but
/// imagine if a track were played out in reverse - your progress would be reversed and wrong.
/// We can still assume speeds would be reasonably similar around the track, so lets give rewards
/// up to the last checkpoint, and include some distance for interpolating our position since then for
/// greater resolution.
/// </summary>
public class Progress : IComparable
{
	public int Lap;
	public int Checkpoint;
	public float Distance;

	public Progress(int lap, int checkpoint, float distance)
	{
		Lap = lap;
		Checkpoint = checkpoint;
		Distance = distance;
	}

	public int CompareTo(object obj)
	{
		if (obj == null) return 1;

		Progress rhs = obj as Progress;
		if (rhs == null)
			throw new ArgumentException("Only comparable to other Progress objects");

		if (Lap > rhs.Lap) return 1;
		if (Lap < rhs.Lap) return -1;
		if (Checkpoint > rhs.Checkpoint) return 1;
		if (Checkpoint < rhs.Checkpoint) return -1;
		if (Distance > rhs.Distance) return 1;
		if (Distance < rhs.Distance) return -1;
		return 0;
	}

	public static bool operator <(Progress p1, Progress p2)
	{
		return p1.CompareTo(p2) < 0;
	}

	public static bool operator >(Progress p1, Progress p2)
	{
		return p1.CompareTo(p2) > 0;
	}
}
