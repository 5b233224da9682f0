/*
 * Drives the car paint scene, scene 3. A paint choice colours the four renderers in Parts and is
 * kept in GameManager, while choices outside one to five change nothing. Play hides the 3D camera
 * and grows a loading bar until scene 2 loads. Back and Escape leave for scenes 1 and 0. Once
 * loading has begun, paint, back and play are expected to be ignored.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PaintTests : Scene {
	static readonly string[] Parts = { "CarBody", "CarBodyReflection", "CarWing", "CarWingReflection" };

	static string Colour (string part) {
		return Get<Renderer> (part).material.ToString ();
	}

	[Fact]
	public void PaintColoursTheFourPartsAndKeepsTheChoice () {
		Load (3);
		Do ("press CarColor CarPaint 2");
		foreach (string part in Parts) {
			Assert.Contains ("_MainColor=RGBA(36, 182, 255, 255)", Colour (part));
		}
		Assert.Equal (2, GameManager.Instance.carColorNumber);
	}

	[Fact]
	public void PlayGrowsTheBarThenLoadsTheGame () {
		Load (3);
		Do ("press CarColor PlayBtn");
		Assert.False (Obj ("Camera3d").activeSelf);
		Assert.True (Obj ("LoadingBar").activeSelf && Obj ("BackLoading").activeSelf);
		List<float> widths = new List<float> ();
		// Every 0.0333 s frame is sampled, and a width is kept only when it is nonzero and differs
		// from the last one. So the list holds 74 distinct steps from 1 to 220, taking about 5 s.
		float start = Time.realtimeSinceStartup;
		while (Application.loadedLevel == 3) {
			float width = Get<tk2dSlicedSprite> ("LoadingUppers").dimensions.x;
			if (width > 0 && (widths.Count == 0 || widths[widths.Count - 1] != width)) {
				widths.Add (width);
			}
			Do ("wait 0.0333");
		}
		Assert.Equal (5f, Time.realtimeSinceStartup - start, 1);
		Assert.Equal (2, Application.loadedLevel);
		Assert.Equal (1f, widths[0]);
		Assert.Equal (220f, widths[widths.Count - 1]);
		Assert.Equal (74, widths.Count);
	}

	[Fact]
	public void BackLoadsSceneOneAndEscapeSceneZero () {
		Load (3);
		Do ("press CarColor BackButton", "wait 0.04");
		Assert.Equal (1, Application.loadedLevel);
		// Scene 1 is not in this code, so its load only writes that log line.
		Assert.Contains ("this code holds no scene 1", Log);
		Load (3);
		Do ("key Escape");
		Assert.Equal (0, Application.loadedLevel);
	}

	[Fact]
	public void PaintOutsideOneToFiveChangesNothing () {
		Load (3, color: 3);
		// Choices 0 and 6 keep colour 3 from Load and add no _MainColor.
		Do ("press CarColor CarPaint 0", "press CarColor CarPaint 6");
		Assert.DoesNotContain ("_MainColor", Colour ("CarBody"));
		Assert.Equal (3, GameManager.Instance.carColorNumber);
	}

	[Fact]
	public void PaintBackAndPlayAreIgnoredOnceLoadingBegan () {
		Load (3);
		// These presses come 1 s into loading, and the scene must still be 3 at 1.1 s.
		Do ("press CarColor PlayBtn", "wait 1", "press CarColor CarPaint 1", "press CarColor BackButton", "press CarColor PlayBtn", "wait 0.1");
		Assert.Equal (3, Application.loadedLevel);
		Assert.DoesNotContain ("_MainColor", Colour ("CarBody"));
		Assert.Equal (0, GameManager.Instance.carColorNumber);
		// A second bar would start again from 1.
		Assert.True (Get<tk2dSlicedSprite> ("LoadingUppers").dimensions.x > 40);
	}
}
