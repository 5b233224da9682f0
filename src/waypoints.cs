/*
 * Drives a non-player car around a loop of target points. Update turns it toward the current
 * target and sets its velocity straight ahead at speed. Entering the current target's trigger
 * hides that target, advances the index and shows the next one. While a Player or Body object is
 * inside its trigger the car is held still, and it resumes when that object leaves.
 */
using UnityEngine;

public class waypoints : MonoBehaviour {
	[HideInInspector]
	public int waypoint=0;
	public Transform[] target;
	public Transform[] Wheelmesh;
	
	public float brake;
	public Quaternion rotation;
	private bool stop=true;
	public float speed= 2f;
	public Transform temp;
	private RaycastHit hit;
	private bool isMov;
	public Vector3 fwd;
	
	void Start(){
		isMov=true;
	}
	void OnDrawGizmos(){
		iTween.DrawPath(target);
	}
	public Transform[] wheelCollders;
	void Update(){
		temp=target[waypoint];
		if(isMov)
			move(true);
		else
			move(false);
	}
	void OnTriggerEnter(Collider c)
	{
		if(c.collider.gameObject==target[waypoint].gameObject){
				temp.gameObject.SetActive(false);
				waypoint++;
				// Wraps back to the first target: with 3 targets, reaching index 2 gives 3, which
				// resets to 0.
				if(waypoint==target.Length)
				{waypoint=0;}
				target[waypoint].gameObject.SetActive(true);
		}
		else if(c.collider.gameObject.name.Contains("Player")||c.collider.gameObject.name.Contains("Body"))
		{
			Debug.Log("Car_2 collides");
			isMov=false;
		}
	}
	void OnTriggerExit(Collider c)
	{
		if(c.collider.gameObject.name.Contains("Player")||c.collider.gameObject.name.Contains("Body"))
		{
			isMov=true;
			
		}
	}
	void move(bool move)
	{
		if(move)
		{
			rotation = Quaternion.LookRotation (temp.position - transform.position);
			// Each frame covers a share of the remaining turn equal to twice deltaTime, so the
			// heading eases toward the target instead of snapping.
			transform.rotation = Quaternion.Slerp (transform.rotation, rotation, Time.deltaTime * 2);
			transform.rigidbody.velocity=transform.TransformDirection(Vector3.forward*speed);
			for (int i=0; i<Wheelmesh.Length; i++){
				wheelRotate (Wheelmesh [i]);
			}
		}
		else
		{
			Debug.Log("Traffic detected..!");
			transform.rigidbody.velocity=transform.TransformDirection(Vector3.forward*0);
		}
	}
	public void wheelRotate(Transform wheel){
		wheel.transform.Rotate (-10f, 0, 0);
	}
}
