/*
 * Bounces a rider model and switches its animation between riding and idle. BounceMe starts a
 * timed bounce that Update plays out as a vertical offset from the starting local position. When
 * the bounce ends, the position is restored; riding resumes for names starting with "AI", and
 * other riders follow PedalToMetal on the Cyclist two parents up.
 */
using UnityEngine;

public class goose_animation : MonoBehaviour
{

	public float BounceTime = 1.5f;
	public float BounceDistance = 1.0f;
	private float bounceTimer;
	private Vector3 transformHome;

    private Cyclist cyclistScript;

    private bool ImAI
    {
        get
        {
            return this.name.StartsWith("AI");
        }
    }

	// Use this for initialization
	void Start ()
	{
		this.transformHome = this.transform.localPosition;
        if (!ImAI)
            this.cyclistScript = this.transform.parent.transform.parent.gameObject.GetComponent<Cyclist>();
	}

    public void AnimateMotion(bool inMotion)
    {
        if (inMotion) {
            animation ["motion"].speed = 1.0f;
            animation.PlayQueued ("motion", QueueMode.CompleteOthers);
            animation.CrossFadeQueued ("motion rattle", 0.3f, QueueMode.PlayNow);
        } else {
            // Plays "motion" backwards from just before its end, then cross-fades into "idle".
            AnimationState state = animation.PlayQueued ("motion", QueueMode.CompleteOthers);
            state.speed = -1.0f;
            state.time = state.length - 0.01f;
            animation.CrossFadeQueued ("idle", 0.3f, QueueMode.PlayNow);
        }
    }

	public void BounceMe ()
	{
		// Calls made while a bounce is still running are ignored.
		if (this.bounceTimer <= 0) {
			animation.Stop ();
			this.bounceTimer = this.BounceTime;
		}
	}

	// Update is called once per frame
	public void Update ()
	{
		if (this.bounceTimer <= 0)
			return;

		this.bounceTimer -= Time.deltaTime;

		if (this.bounceTimer <= 0) {
			this.transform.localPosition = this.transformHome;
			this.bounceTimer = 0;
            if (ImAI) {
                this.AnimateMotion (true);
            } else {
                this.AnimateMotion (this.cyclistScript.PedalToMetal);
            }
		} else {
			float bounceFactor;
			// The height rises linearly to full over the first half and falls back over the
			// second; with BounceTime 1.5, a timer of 1.125 gives 1 - (0.75 - 0.5) * 2 = 0.5.
			if (this.bounceTimer > this.BounceTime / 2) {
				bounceFactor = (1.0f - (this.bounceTimer / this.BounceTime - 0.5f) * 2);
			} else {
				bounceFactor = (this.bounceTimer / this.BounceTime * 2);
			}
			this.transform.localPosition = this.transformHome + new Vector3 (0, bounceFactor * this.BounceDistance, 0);
		}

	}
}
