// Stand-ins for the two 2D Toolkit components that the scripts use: a text mesh's text and a
// sliced sprite's size. Nothing is drawn.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour {
	public string text;
}

public class tk2dSlicedSprite : MonoBehaviour {
	public Vector2 dimensions;
}
