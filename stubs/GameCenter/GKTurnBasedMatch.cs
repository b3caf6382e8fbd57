/*
 * Stand-ins for the turn-based match types of the game-centre plug-in: a match and its status.
 */
public enum GKTurnBasedMatchStatus
{
	Unknown,
	Open,
	Ended,
	Matching
}

public class GKTurnBasedMatch
{
	public GKTurnBasedMatchStatus status;
}
