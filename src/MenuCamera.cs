/*
 * Flies the menu camera along waypoint paths, each stored as alternating position and
 * Euler-rotation entries. It interpolates between consecutive waypoints at a constant speed and
 * cycles through the paths in turn. Start can replace the first path with the children of a
 * /CameraPaths object. Update advances from section to section and fades a child mesh's material
 * to black at the start and end of each path.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuCamera : MonoBehaviour
{
	Vector3[] path;
	int pathsIndex;
	int pathIndex;
	int pathEndIndex = 2;
	float pathTimer;
	float sectionTime;
	Material fadeMat;
	Vector3[][] paths = new Vector3[][] { path1, path2 };
	static Vector3[] path1 = new Vector3[] {
	new Vector3(105.23f, 5.58f, 188.22f),// start Pos 1,2
	new Vector3(0, 106.03f, 0),// start rot
	new Vector3(156.28f, 15.19f, 166.24f),
	new Vector3(0, 157.69f, 0),
	new Vector3(166.03f, 28.84f, 92.71f),//aerial view + flip 3,4
	new Vector3(20, 286.99f, 0),
};
	static Vector3[] path2 = new Vector3[] {
		new Vector3(167.83f, 28.4f, 97.25f), // tree view 5,6
		new Vector3(0f, 188.5f, 0f),
		new Vector3(163.92f, 28.4f, 71.1f), // rider line up 7,8
		new Vector3(0, 188.5f, 0),
		new Vector3(160.24f, 28.4f, 46.49f), // view track 9,10
		new Vector3(10, 274.65f, 0),
		new Vector3(160.24f, 52.15f, 46.49f), // view tower 11,12
		new Vector3(41.4f, 314.16f, 0),
};
	public float speed = 10f;
	public float fadeTime = 0.5f;
	void Start()
	{
		path = paths[pathsIndex];
		// Section duration is distance divided by speed: the first section of path1 is about 56.4
		// units long, so it takes about 56.4 / 10 ≈ 5.6 seconds.
		sectionTime = (path[pathIndex] - path[pathEndIndex]).magnitude / speed;
		fadeMat = GetComponentInChildren<MeshRenderer>().sharedMaterial;

		GameObject camPaths = GameObject.Find("/CameraPaths");
		if (camPaths != null)
		{
			// GetComponentsInChildren includes the root itself, so two slots are subtracted from
			// the array size and the name check below skips the root.
			List<Transform> nodes = new List<Transform>(camPaths.GetComponentsInChildren<Transform>());
			Vector3[] newPath = new Vector3[nodes.Count * 2 - 2];
			int ix = 0;
			foreach (var n in nodes)
			{
				if (n.name == "CameraPaths") continue;
				newPath[ix++] = n.position;
				newPath[ix++] = n.rotation.eulerAngles;
			}
			path = newPath;
			paths[0] = newPath;// replace default path 1.
			sectionTime = (newPath[pathIndex] - newPath[pathEndIndex]).magnitude / speed;
		}
	}

	void Update()
	{
		pathTimer += Time.deltaTime;
		if (pathTimer > sectionTime)
		{
			pathTimer -= sectionTime;
			// Steps by two entries (one position, one rotation), and the modulo by Length-2 wraps
			// to 0 after the last starting waypoint. For example, path1 (6 entries) goes 0, 2,
			// then 4 % 4 = 0, which switches to the next path.
			pathIndex = (pathIndex + 2) % (path.Length - 2);
			if (pathIndex == 0)
			{
				pathsIndex = (pathsIndex + 1) % paths.Length;
				path = paths[pathsIndex];
			}
			pathEndIndex = (pathIndex + 2) % path.Length;
			sectionTime = (path[pathIndex] - path[pathEndIndex]).magnitude / speed;
		}

		// Fades in on a path's first section, with alpha going from 1 to 0 over fadeTime. Fades
		// out on its last section (start index Length-4), with alpha rising to 1 as the section
		// ends.
		if (pathIndex == 0 && pathTimer <= fadeTime)
		{
			fadeMat.color = new Color(0, 0, 0, 1f - pathTimer / fadeTime);
		}
		else if (pathIndex == path.Length - 4 && sectionTime - pathTimer <= fadeTime)
		{
			fadeMat.color = new Color(0, 0, 0, 1f - (sectionTime - pathTimer) / fadeTime);
		}
		else
		{
			fadeMat.color = new Color(0, 0, 0, 0);
		}

		transform.position = Vector3.Lerp(path[pathIndex], path[pathEndIndex], pathTimer / sectionTime);
		Quaternion st = Quaternion.identity;
		// Each rotation entry sits one slot after its position, so +1 reads that waypoint's Euler
		// angles.
		st.eulerAngles = path[pathIndex + 1];
		Quaternion en = Quaternion.identity;
		en.eulerAngles = path[pathEndIndex + 1];
		transform.rotation = Quaternion.Lerp(st, en, pathTimer / sectionTime);
	}
}
