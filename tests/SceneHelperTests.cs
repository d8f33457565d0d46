// The scenes' helper scripts: merged and repeated props, light ports and the moving world in the
// dogfight; the turntable, texture switch, toggle followers and method tester in the menu.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>
/// Each test starts its scene fresh through Play.Start and looks objects up by name with Play's
/// helpers.
/// </summary>
public class SceneHelperTests
{
	[Fact]
	public void TheDogfightMergesTheHangarsRepeatsTheTreesPortsTheLightsAndMovesTheWorld()
	{
		var host = Start("Game_Dogfight", "run 1");
		var hangars = Find("Hangars");
		// The hangars' children are gone after one frame; their geometry is a single mesh of 12
		// vertices spanning x from -5 to 65.
		Assert.Equal(0, hangars.transform.childCount);
		var points = hangars.GetComponent<MeshFilter>().mesh.vertices;
		Assert.Equal((12, -5f, 65f), (points.Length, points.Min(p => p.x), points.Max(p => p.x)));

		// Copies are found by the (Clone) suffix Unity gives instantiated objects; ten are
		// expected, in five x columns 20 apart and spread 20 in z.
		var trees = Object.FindObjectsOfType(typeof(Transform)).Cast<Transform>().Where(t => t.name == "Tree(Clone)")
			.ToArray();
		Assert.Equal(10, trees.Length);
		Assert.Equal(new[] { -240f, -220, -200, -180, -160 },
			trees.Select(t => Mathf.Round(t.position.x)).Distinct().OrderBy(x => x));
		Assert.Equal(20, trees.Max(t => t.position.z) - trees.Min(t => t.position.z), 3);

		// The hull's material uses the toon shader, with fog density 10 and the fog colour taken
		// from Menu.Environment entry 5.
		var hull = Find("Hull").GetComponent<Renderer>().material;
		Assert.Equal(("Custom/Standard_Toon", 10f, Menu.Environment[5]), (hull.shader.name, hull.GetFloat("fogDens"),
			hull.GetColor("_fogCol")));

		// After 60 frames the remembered plane position is past z 50, and the World object sits at
		// its negation, give or take up to 2 units.
		host.Run("run 60");
		Assert.True(PlanePosition.PositionMemory.z > 50);
		float travelled = PlanePosition.PositionMemory.z;
		Assert.InRange(Find("World").transform.position.z, -travelled, -travelled + 2);
	}

	[Fact]
	public void TheMenuTurnsThePlaneSwitchesItsSkinFollowsItsTogglesAndRunsTheTestersMethods()
	{
		var host = Start("Game_Menu", "run 59");
		var plane = Find("DisplayPlane");
		// By frame 59 the display plane has turned to 359 degrees; two clicks on it bring Skin1.
		Assert.Equal(359, plane.transform.eulerAngles.y, 0);
		host.Run("click DisplayPlane", "click DisplayPlane");
		Assert.Equal("Skin1", plane.GetComponent<Renderer>().material.mainTexture.name);

		Assert.Null(Find("TiltHint"));
		Assert.Equal(1, Find("ControlsPreview").transform.localScale.x);
		// Tilt steering shows TiltHint, and mirroring flips the preview's x scale to -1.
		host.Run("click Tilt2Steer", "click MirrorUI", "run 1");
		Assert.NotNull(Find("TiltHint"));
		Assert.Equal(-1, Find("ControlsPreview").transform.localScale.x);

		// With a pad connected and g held, GamePad is set and the pad's name is shown.
		host.Run("joystick Pad", "hold g", "run 1");
		Assert.Equal(("Pad", true), (Find("GamepadName").GetComponent<Text>().text, Settings.GamePad));
	}
}
