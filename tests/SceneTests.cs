/*
 * Checks what the Dev and Duck levels build at load and how those pieces act over time. On Dev
 * these are the menu buttons with their coloured backdrops, the floor grid, the wall UVs, the
 * rising and fading sign and the frame counter. On Duck they are the rider's shadow, the start
 * gate and the camera fader.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SceneTests
{
	[Fact]
	public void DevMenuStacksItsFiveButtonsInCallOrderWithTheirColours()
	{
		Game game = new Game("Dev");
		Assert.Contains("tap: Button(Race!), Button(Quack Island), Button(Brands Hatched), Button(Castaway Cove), Button(Back)\n", game.Play("wait 0.1", "show"));
		devMenu menu = Camera.main.GetComponent<devMenu>();
		// Each button must sit below the one before it, so the order of the labels matches top to
		// bottom.
		float above = float.MaxValue;
		foreach (string label in new[] { "Race!", "Quack Island", "Brands Hatched", "Castaway Cove", "Back" })
		{
			GameObject button = Game.Find("Button(" + label + ")");
			Assert.True(button.transform.position.y < above);
			above = button.transform.position.y;
			Texture2D backdrop = (Texture2D)button.GetComponentInChildren<ButtonBackground>().renderer.material.mainTexture;
			// The colour is read from the backdrop texture's private pixels: Back is blue and the
			// others are red.
			Assert.Equal(label == "Back" ? menu.blueBackground : menu.redBackground, Game.Private<Color[]>(backdrop, "pixels")[0]);
			Vector3 eye = Camera.main.transform.position;
			// Each backdrop is farther from the camera than its button.
			Assert.True((button.GetComponentInChildren<ButtonBackground>().transform.position - eye).magnitude > (button.transform.position - eye).magnitude);
		}
	}

	[Fact]
	public void DevSceneBuildsItsFloorTilesWallsSignAndFrameCount()
	{
		Game game = new Game("Dev");
		HashSet<Color> tints = new HashSet<Color>();
		// A 10 by 10 grid of tiles named by index and spaced 10 apart; more than 90 distinct tints
		// show that they are coloured one by one.
		for (int x = -5; x < 5; x++)
			for (int z = -5; z < 5; z++)
			{
				GameObject tile = Game.Find(string.Format("Plane: {0},{1}", x, z));
				Assert.Equal(new Vector3(x * 10, 0, z * 10), tile.transform.position);
				tints.Add(tile.renderer.material.color);
			}
		Assert.True(tints.Count > 90);

		GameObject wall = Game.Find("Wall");
		Mesh mesh = wall.GetComponent<MeshFilter>().mesh;
		for (int i = 0; i < mesh.vertices.Length; i++)
		{
			Vector3 n = mesh.normals[i];
			// The UV scale depends on the face: a face with a y normal is 10 by 1, a face with an
			// x normal is 1 by 2, and any other face is 10 by 2.
			Vector2 scale = n.y != 0 ? new Vector2(10, 1) : n.x != 0 ? new Vector2(1, 2) : new Vector2(10, 2);
			Vector2 corner = new Vector2(mesh.uv[i].x > 0 ? scale.x : 0, mesh.uv[i].y > 0 ? scale.y : 0);
			Assert.Equal(corner, mesh.uv[i]);
		}
		Assert.Equal(new Vector2(0.2f, 0.2f), wall.renderer.material.mainTextureScale);

		GameObject sign = Game.Find("BillsSign");
		Vector3 start = sign.transform.position;
		// After 1.25 seconds the sign is half faded and has moved up and towards +x, and the
		// counter reads about 50; by 2.55 seconds the sign is destroyed.
		game.Play("wait 1.25");
		Assert.InRange(sign.renderer.material.color.a, 0.45f, 0.55f);
		Assert.True(sign.transform.position.y > start.y && sign.transform.position.x > start.x);
		Assert.InRange(Camera.main.GetComponent<RenderStats>().FPS, 49, 51);
		game.Play("wait 1.3");
		Assert.False(sign);
	}

	[Fact]
	public void RaceScenePiecesShadowTheRiderFadeTheCameraAndRaiseTheGate()
	{
		Game game = new Game("Duck", GameData.EGameMode.Race);
		GameObject rider = RaceTests.Rider;
		Transform shadow = Game.Find("pfCyclist/Shadow").transform;
		Transform gate = Game.Find("Gate").transform;
		Assert.Equal(1.5f, gate.position.y);

		game.Play("wait 3", "ride 10.5 -0.5");
		// The shadow tracks the rider's x and z at a fixed height of 0.08.
		Assert.True((new Vector3(rider.transform.position.x, 0.08f, rider.transform.position.z) - shadow.position).magnitude < 0.001f);
		// The gate is rising from 1.5 after a 10.5-second ride and is at 4.5 two seconds later.
		Assert.True(gate.position.y > 1.5f && gate.position.y < 4.5f, "rising");
		game.Play("ride 2 -0.5");
		Assert.Equal(4.5f, gate.position.y, 3);

		CameraFader fader = Camera.main.GetComponent<CameraFader>();
		Material fade = Camera.main.GetComponentInChildren<MeshRenderer>().sharedMaterial;
		// Fade(1, true) brings the alpha to about half at 0.5 seconds and to 1 by 1.1 seconds.
		fader.Fade(1, true);
		game.Play("wait 0.5");
		Assert.InRange(fade.color.a, 0.45f, 0.55f);
		game.Play("wait 0.6");
		Assert.Equal(1, fade.color.a);
	}
}
