using UnityEngine;
using Xunit;

public class PaintTests : Scene {
	[Fact]
	public void J1_PaintColoursTheFourPartsAndKeepsTheChoice () {
		Load (3);
		Do ("press CarColor CarPaint 2");
		foreach (string part in new[] { "CarBody", "CarBodyReflection", "CarWing", "CarWingReflection" }) {
			Assert.Equal ("RGBA(36, 182, 255, 255)", Get<Renderer> (part).material.GetColor ("_MainColor").ToString ());
		}
		Assert.Equal (2, GameManager.Instance.carColorNumber);
	}
}
