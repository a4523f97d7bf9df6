/*
 * One maze thumbnail on the level-select wheel. It marks itself unlocked from GameManager star
 * counts, grows and rises as it passes a row trigger, and selects its level when it reaches the
 * name trigger.
 */
using UnityEngine;

public class ScalePreviewMaze : MonoBehaviour {
    public int levelNum;
    MazePreview previewScript;
    public bool sphereMaze;
    public bool cubeMaze;
    public Renderer glass;
    public Material unlocked;
    bool ready;
	// Use this for initialization
	void Start ()
    {
        previewScript = gameObject.GetComponentInParent<MazePreview>();
        CheckLocked();
	}

    /// <summary>
    /// Unlock thresholds: cube mazes need levelNum &lt; cubeStars + 3, sphere mazes need &lt;
    /// sphereStars + 21, and others need &lt; totalStars + 2, so 4 total stars unlock levels 1–5.
    /// </summary>
    void CheckLocked()
    {
        if (cubeMaze && levelNum < GameManager.instance.cubeStars + 3)
        {
            glass.material = unlocked;
            ready = true;
        }

        else if (sphereMaze && levelNum < GameManager.instance.sphereStars + 21)
        {
            glass.material = unlocked;
            ready = true;
        }

        else if (!cubeMaze && !sphereMaze && levelNum < GameManager.instance.totalStars + 2)
        {
            glass.material = unlocked;
            ready = true;
        }
    }

    void OnEnable()
    {
        // Every re-enable starts the thumbnail at half size.
        transform.localScale = Vector3.one * 0.5f;
    }

	void OnTriggerStay (Collider col)
    {
        if(col.tag == "RowTrigger")
        {
            // Size and height fall with distance from world x = 0; at x = 2 the scale is 0.98 and
            // the local y is 17.
            transform.localScale = Vector3.one * (1.2f - Mathf.Abs(transform.position.x * 0.11f));
            transform.localPosition = new Vector3(transform.localPosition.x, 18f - Mathf.Abs(transform.position.x * 0.5f), transform.localPosition.z);
        }
	}

    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "NameTrigger")
        {
            // The level is selected even when locked; only the start button is disabled.
            GameManager.instance.level = levelNum;
            
            if (ready)
            {
                previewScript.startScript.GetComponent<UnityEngine.UI.Button>().enabled = true;
            }

            else
            {
                previewScript.startScript.GetComponent<UnityEngine.UI.Button>().enabled = false;
            }
            previewScript.SetNextLevel();
        }
    }

    void OnTriggerExit (Collider col)
    {
        if (col.tag == "RowTrigger")
        {
            transform.localScale = Vector3.one * 0.5f;
            transform.localPosition = new Vector3(transform.localPosition.x, 14f, transform.localPosition.z);
        }
    }

    void OnDisable()
    {
        transform.localPosition = new Vector3(transform.localPosition.x, 14f, transform.localPosition.z);
    }
}
