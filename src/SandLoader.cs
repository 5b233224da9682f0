/*
 * Runs a sand-carrying level. The attached object picks up sand while touching SandBrown and drops
 * it while touching LevelStand, depending on its tilt around X. Start hides the carried-sand
 * visual, resets the GameManager progress values and schedules countSand, which gathers and hides
 * every sandLevel object. Each drop reveals the next of those objects and grows the progress
 * display. Once all are revealed, Update flags the win a second later.
 */
using UnityEngine;
using System.Collections;

public class SandLoader : MonoBehaviour
{
    private GameObject ExSandBrown;
    private float angle;
    private GameObject[] Sands;
    private bool isFirstTime;
    private bool countComplete;
    private int sandCounter;
    private bool isSandLoaded;

    private GameObject UpperBar;
    private GameObject levelSprite;

    void Start()
    {
        sandCounter = 0;
        // FindGameObjectsWithTag returns only active objects, so the sandLevel objects must still
        // be active when this runs after 1.5 seconds.
        Invoke("countSand", 1.5f);
        ExSandBrown = GameObject.Find("HolderSandBrown");
        ExSandBrown.SetActive(false);
        GameManager.Instance.beforevan = -1f;
        GameManager.Instance.beforelife = 2.0f;  

        UpperBar = GameObject.Find("UpperBarProgress");
        levelSprite = GameObject.Find("LevelSprite");
        UpperBar.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(1f,20);

    }

    void Update()
    {
        // countComplete is tested first, so Sands.Length is not read while Sands is still null
        // before countSand runs.
        if (countComplete == true && sandCounter == Sands.Length)
        {
            if (isFirstTime == false)
            {
                isFirstTime = true;
                StartCoroutine(gameWinWait());
            }
        }
        angle = this.gameObject.transform.localEulerAngles.x;
        angle = (angle > 180) ? angle - 360 : angle;
    }

    void countSand()
    {
        Sands = GameObject.FindGameObjectsWithTag("sandLevel");
        countComplete = true;

        foreach (GameObject ss in Sands)
        {
            ss.SetActive(false);
        }
        Debug.Log("LEnght" + Sands.Length);
    }

    void OnTriggerStay(Collider Col)
    {
        angle = this.gameObject.transform.localEulerAngles.x;
        // Maps 0..360 to -180..180. For example, 350 becomes -10, which is inside the pickup range
        // of -70 to 10 and below the drop threshold of -5.
        angle = (angle > 180) ? angle - 360 : angle;
        if (Col.gameObject.name == "SandBrown")
        {
            if (angle < 10.0f) 
            {
            	if(angle > -70f)
                {
                    // Allows one load at a time, so a further SandBrown contact does nothing until
                    // a drop.
                    if (isSandLoaded == false)
                    {
                        isSandLoaded = true;
                        ExSandBrown.SetActive(true);
                    }
                }
            }
        }
        else if (Col.gameObject.name == "LevelStand")
        {
            if (angle < -5)
            {
                if (isSandLoaded == true)
                {
                
                    isSandLoaded = false;
                    ExSandBrown.SetActive(false);
                    Sands[sandCounter].SetActive(true);
                    sandCounter++;
                    setLevelProgress();
                }
            }
        }
    }

    public void setLevelProgress()
    {
        // Values build on the Start values. With life at 10, the bar width goes from 2 to 12 after
        // one drop and to 22 after two.
        GameManager.Instance.beforelife = GameManager.Instance.beforelife + GameManager.Instance.life;
        GameManager.Instance.beforevan = GameManager.Instance.beforevan + GameManager.Instance.vanMove;
        levelSprite.transform.localPosition = new Vector3(GameManager.Instance.beforevan,0.06827056f,0);
        UpperBar.GetComponent<tk2dSlicedSprite>().dimensions = new Vector2(GameManager.Instance.beforelife, 20);
    }


    IEnumerator gameWinWait()
    {
        yield return new WaitForSeconds(1.0f);
        GameManager.Instance.isGameWin = true;
    }




}
