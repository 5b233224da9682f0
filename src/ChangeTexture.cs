using UnityEngine;

/// <summary>
/// Swaps the main texture at start; renderer.material gives this object its own material copy.
/// </summary>
public class ChangeTexture : MonoBehaviour {
	public Material matNew;
	public Texture texNew;
	// Use this for initialization
	void Start () {
		renderer.material.mainTexture = texNew;
	}
}
