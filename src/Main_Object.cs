/*
 * Sets up a race scene once at startup from values held on the GameManager singleton. Start moves
 * the object named FinishPeak to a local position chosen by currentLevel, then gives the four
 * assigned car parts a color chosen by carColorNumber. It finally reports the gameplay screen and
 * hides the banner through GSSdk. Nothing runs after Start, so later changes to either value do
 * not affect this scene.
 */
using UnityEngine;
 
public class Main_Object: MonoBehaviour {
    /// <summary>
    /// Found by name in Start and used only to place the finish marker.
    /// </summary>
    private GameObject finishPoint;
    private int randomPos;

	/// <summary>
	/// All four parts get the same color in Start, so each must be assigned whenever carColorNumber
	/// is 1 to 5, or SetColor fails on a missing reference.
	/// </summary>
	public GameObject CarBody;
	public GameObject CarBodyReflection;
	public GameObject CarWing;
	public GameObject CarWingReflection;

	void Start () {
         // GameObject.Find returns null when no active object is named FinishPeak, and the level
         // branches below would then fail. Levels outside 1 to 6 never touch it.
         finishPoint = GameObject.Find("FinishPeak");

        // Levels 1 to 6 differ only in the X coordinate, and any other level leaves the marker
        // where the scene put it.
        if (GameManager.Instance.currentLevel == 1)
        {
            finishPoint.transform.localPosition = new Vector3(332.31f, 3, -17);
            // Every level uses this same rotation, with Y of 3 and Z of -17.
            finishPoint.transform.localRotation = Quaternion.Euler(270, 0, 0);
        }
        else if (GameManager.Instance.currentLevel == 2)
        {
            finishPoint.transform.localPosition = new Vector3(230.2f, 3, -17);
            finishPoint.transform.localRotation = Quaternion.Euler(270, 0, 0);
        }
        else if (GameManager.Instance.currentLevel == 3)
        {
            finishPoint.transform.localPosition = new Vector3(139.9f, 3, -17);
            finishPoint.transform.localRotation = Quaternion.Euler(270, 0, 0);
        }
        else if (GameManager.Instance.currentLevel == 4)
        {
            finishPoint.transform.localPosition = new Vector3(-93.5f, 3, -17);
            finishPoint.transform.localRotation = Quaternion.Euler(270, 0, 0);
        }
        else if (GameManager.Instance.currentLevel == 5)
        {
            finishPoint.transform.localPosition = new Vector3(-270.8f, 3, -17);
            finishPoint.transform.localRotation = Quaternion.Euler(270, 0, 0);
        }
        else if (GameManager.Instance.currentLevel == 6)
        {
            finishPoint.transform.localPosition = new Vector3(-634f, 3, -17);
            finishPoint.transform.localRotation = Quaternion.Euler(270, 0, 0);
        }


		// Numbers 1 to 5 each map to one Color32 that is written to the shader property _MainColor
		// on all four renderers. Any other number leaves the materials unchanged.
		if(GameManager.Instance.carColorNumber == 1){

			CarBody.renderer.material.SetColor ("_MainColor", new Color32(240,174,0,255));
			CarBodyReflection.renderer.material.SetColor ("_MainColor", new Color32(240,174,0,255));
			CarWing.renderer.material.SetColor ("_MainColor", new Color32(240,174,0,255));
			CarWingReflection.renderer.material.SetColor ("_MainColor", new Color32(240,174,0,255));
			GameManager.Instance.carColorNumber = 1;

		}else if(GameManager.Instance.carColorNumber == 2){

			CarBody.renderer.material.SetColor ("_MainColor", new Color32(36,182,255,255));
			CarBodyReflection.renderer.material.SetColor ("_MainColor", new Color32(36,182,255,255));
			CarWing.renderer.material.SetColor ("_MainColor", new Color32(36,182,255,255));
			CarWingReflection.renderer.material.SetColor ("_MainColor", new Color32(36,182,255,255));
			GameManager.Instance.carColorNumber = 2;

		}else if(GameManager.Instance.carColorNumber == 3){

			CarBody.renderer.material.SetColor ("_MainColor", new Color32(165,2,2,255));
			CarBodyReflection.renderer.material.SetColor ("_MainColor", new Color32(165,2,2,255));
			CarWing.renderer.material.SetColor ("_MainColor", new Color32(165,2,2,255));
			CarWingReflection.renderer.material.SetColor ("_MainColor", new Color32(165,2,2,255));
			GameManager.Instance.carColorNumber = 3;

		}else if(GameManager.Instance.carColorNumber == 4){
			
			CarBody.renderer.material.SetColor ("_MainColor", new Color32(113,201,41,255));
			CarBodyReflection.renderer.material.SetColor ("_MainColor", new Color32(113,201,41,255));
			CarWing.renderer.material.SetColor ("_MainColor", new Color32(113,201,41,255));
			CarWingReflection.renderer.material.SetColor ("_MainColor", new Color32(113,201,41,255));
			GameManager.Instance.carColorNumber = 4;

		}else if(GameManager.Instance.carColorNumber == 5){
			CarBody.renderer.material.SetColor ("_MainColor", new Color32(36,36,36,255));
			CarBodyReflection.renderer.material.SetColor ("_MainColor", new Color32(36,36,36,255));
			CarWing.renderer.material.SetColor ("_MainColor", new Color32(36,36,36,255));
			CarWingReflection.renderer.material.SetColor ("_MainColor", new Color32(36,36,36,255));
			GameManager.Instance.carColorNumber = 5;

		}


        // Runs after both setup steps, so the screen is reported once the scene is configured.
        GSSdk.Instance.LogScreen("FinalScene/GamePlay");
        GSSdk.Instance.HideBanner();

      
	}

}
