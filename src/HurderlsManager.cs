/*
 * Animates an obstacle each frame: an optional pendulum swing about x, an optional back-and-forth
 * iTween move between two local points, and a constant spin chosen by isRotate.
 */
using UnityEngine;


public class HurderlsManager : MonoBehaviour {

	public bool pendulumPositive;
	public bool pendulumNegitive;
	public Rotate isRotate = Rotate.Up;
	public Vector3 initialPos;
	public Vector3 finalPoz;
	public bool isLoop;
	bool right=true;
	bool left;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Update still runs when Time.timeScale is 0, so this check is what stops the swing while
		// the game is frozen; each frame adds a rotation of plus or minus 2·cos(t) degrees, so the
		// angle oscillates over time.
		if (pendulumNegitive && Time.timeScale > 0)
		{
			gameObject.transform.Rotate(-Mathf.Cos(Time.timeSinceLevelLoad) * 2f, 0, 0);
		}
		if (pendulumPositive && Time.timeScale > 0)
		{
			gameObject.transform.Rotate(Mathf.Cos(Time.timeSinceLevelLoad) * 2f, 0, 0);
		}

		// right starts true, so the first move targets initialPos.
		if (isLoop && right) {
			iTween.MoveTo (this.gameObject, iTween.Hash(
				"position", initialPos,
				"islocal",true,
				"time",2f,
				"onComplete", "Complete"
				));
		}

		if (isLoop && left) {
			iTween.MoveTo (this.gameObject, iTween.Hash(
				"position", finalPoz,
				"islocal",true,
				"time",2f,
				"onComplete", "Complete"
				));
		}

		// The named directions spin 2.5 degrees per frame about that axis; x, y and z spin 4
		// degrees.
		switch (isRotate) {
		case Rotate.None:
			
			break;
		case Rotate.Down:
			gameObject.transform.Rotate (Vector3.down, 2.5f);
			break;
		case Rotate.Left:
			gameObject.transform.Rotate (Vector3.left, 2.5f);
			break;
		case Rotate.Right:		
			gameObject.transform.Rotate (Vector3.right, 2.5f);
			break;
		case Rotate.Up:				
			gameObject.transform.Rotate (Vector3.up, 2.5f);
			break;
		case Rotate.z:
			gameObject.transform.Rotate (0f, 0f, 4f);
			break;
		case Rotate.y:
			gameObject.transform.Rotate (0f, 4f, 0f);				
			break;
		case Rotate.x: 
			gameObject.transform.Rotate (4f, 0f, 0f);
			break;
		default:
			break;
		}

	}
	/// <summary>
	/// iTween calls this when a loop move ends; flipping both flags switches the next target
	/// between initialPos and finalPoz.
	/// </summary>
	public void Complete(){
		right = !right;
		left = !left;
	}
}
