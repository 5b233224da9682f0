/*
 * Runs the car selection screen, where the player picks one of five paint colors, goes back, or
 * starts the race behind a timed loading bar. Start hides the loading objects and empties the bar.
 * CarPaint recolors four car renderers and stores the choice in the game manager. PlayBtn sets the
 * shared Loadinglevel flag, hides the 3D camera, shows the bar and starts two coroutines: one
 * grows the bar and one loads level 2 after five seconds. Escape returns to level 0 at any time.
 */
using UnityEngine;
using System.Collections;

public class CarColor : MonoBehaviour {
    /// <summary>
    /// Set by PlayBtn and never cleared here; while true, paint changes, the back button and a
    /// second play press are all ignored.
    /// </summary>
    bool Loadinglevel;
    public GameObject CarBody;
    public GameObject CarBodyReflection;
    public GameObject CarWing;
    public GameObject CarWingReflection;
    public GameObject Camera3d;
    GameObject LoadingBack;
    GameObject LoadingBar; //LoadingBar
    GameObject UpperBarLoading; //LoadingBar
    Material carMat;
	// Use this for initialization
	void Start () {

        Loadinglevel = false;

        // GameObject.Find skips inactive objects, so these loading objects must be active when
        // Start runs; they are hidden right after so the screen opens without them.
        UpperBarLoading = GameObject.Find("LoadingUppers"); //LoadingBar
        LoadingBar = GameObject.Find("LoadingBar"); //LoadingBar
        LoadingBack = GameObject.Find("BackLoading"); //LoadingBar
        LoadingBar.SetActive(false); //LoadingBar
        LoadingBack.SetActive(false); //LoadingBar
        foreach (Material mt in CarBody.renderer.materials)
        {
            if (mt.name == "RVSport1Car_D")
            {
                carMat = mt;
            }
        }
        // The bar starts at zero width; LoadingWait widens it later while the height stays 20.
        UpperBarLoading.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(0f, 20f); //LoadingBar
        GSSdk.Instance.LogScreen("SelectionScene");
        

	}
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKey(KeyCode.Escape))
        {
            Application.LoadLevel(0);
        }
	}

    /// <summary>
    /// A paintNo from 1 to 5 sets one fixed color on the body, the wing and both reflection
    /// objects, then stores that number in GameManager.Instance.carColorNumber; any other number
    /// changes nothing.
    /// </summary>
    public void CarPaint(int paintNo)
    {

        if (!Loadinglevel)
        {

            if (paintNo == 1)
            {
                CarBody.renderer.material.SetColor("_MainColor", new Color32(240, 174, 0, 255));
                CarBodyReflection.renderer.material.SetColor("_MainColor", new Color32(240, 174, 0, 255));
                CarWing.renderer.material.SetColor("_MainColor", new Color32(240, 174, 0, 255));
                CarWingReflection.renderer.material.SetColor("_MainColor", new Color32(240, 174, 0, 255));
                GameManager.Instance.carColorNumber = 1;

            }
            else if (paintNo == 2)
            {
                CarBody.renderer.material.SetColor("_MainColor", new Color32(36, 182, 255, 255));
                CarBodyReflection.renderer.material.SetColor("_MainColor", new Color32(36, 182, 255, 255));
                CarWing.renderer.material.SetColor("_MainColor", new Color32(36, 182, 255, 255));
                CarWingReflection.renderer.material.SetColor("_MainColor", new Color32(36, 182, 255, 255));

                GameManager.Instance.carColorNumber = 2;
            }
            else if (paintNo == 3)
            {
                CarBody.renderer.material.SetColor("_MainColor", new Color32(165, 2, 2, 255));
                CarBodyReflection.renderer.material.SetColor("_MainColor", new Color32(165, 2, 2, 255));
                CarWing.renderer.material.SetColor("_MainColor", new Color32(165, 2, 2, 255));
                CarWingReflection.renderer.material.SetColor("_MainColor", new Color32(165, 2, 2, 255));

                GameManager.Instance.carColorNumber = 3;
            }
            else if (paintNo == 4)
            {
                CarBody.renderer.material.SetColor("_MainColor", new Color32(113, 201, 41, 255));
                CarBodyReflection.renderer.material.SetColor("_MainColor", new Color32(113, 201, 41, 255));
                CarWing.renderer.material.SetColor("_MainColor", new Color32(113, 201, 41, 255));
                CarWingReflection.renderer.material.SetColor("_MainColor", new Color32(113, 201, 41, 255));

                GameManager.Instance.carColorNumber = 4;
            }
            else if (paintNo == 5)
            {
                CarBody.renderer.material.SetColor("_MainColor", new Color32(36, 36, 36, 255));
                CarBodyReflection.renderer.material.SetColor("_MainColor", new Color32(36, 36, 36, 255));
                CarWing.renderer.material.SetColor("_MainColor", new Color32(36, 36, 36, 255));
                CarWingReflection.renderer.material.SetColor("_MainColor", new Color32(36, 36, 36, 255));
                GameManager.Instance.carColorNumber = 5;
            }


        }
    }


    public void PlayBtn() //LoadingBar
    {
        if (!Loadinglevel)
        {
            Loadinglevel = true;
            Camera3d.SetActive(false);
            LoadingBar.SetActive(true);
            LoadingBack.SetActive(true);
            // Both coroutines run side by side, so the scene change follows its own 5 second timer
            // and does not wait for the bar.
            StartCoroutine(LoadingWait(1));
            StartCoroutine(NewScene());

        }

    }

    public void BackButton()
    {
        if (!Loadinglevel)
        {
            Application.LoadLevel(1);
        }
    }

    /// <summary>
    /// Each step waits 0.05 s, sets the width to i, adds 3 and starts a fresh coroutine while i is
    /// below 222: widths go 1, 4, 7 ... 220, which is 74 steps or about 3.7 s, so the bar is full
    /// before NewScene fires.
    /// </summary>
    public IEnumerator LoadingWait(int i) //LoadingBar
    {
        yield return new WaitForSeconds(0.05f);
        UpperBarLoading.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(i, 20f);
        i += 3;
        if (i < 222)
        {
            StartCoroutine(LoadingWait(i));
        }
    }

    public IEnumerator NewScene() //LoadingBar
    {
        // Fixed delay; build index 2 is loaded whatever the bar shows.
        yield return new WaitForSeconds(5);
        Debug.Log("Enter");

        Application.LoadLevel(2);
    }

    
}
