/*
 * Backs out of the shop and level-select views and toggles the in-game menu. Start registers this
 * object as GameManager's pause object and hides it in the "Menu" scene.
 */
using UnityEngine;

public class BackButton : MonoBehaviour {
    public Animator playerSliderAnim;
    public ShopSlider playerSlider;
    public Animator cubeSliderAnim;
    public ShopSlider cubeSlider;
    public Animator backgroundSliderAnim;
    public ShopSlider backgroundSlider;
    public Animator buttonParent;
    public GameObject levelSelectWheel;
    public GameObject levelSelect;
    public GameObject cubeMaze;
    public GameObject title;
    public GameObject shopTitle;
    public BoxCollider scrollBox;
    public GameObject menuButtons;
    public GameObject slideCols;
    public Renderer miniBackground;

	// Use this for initialization
	void Start ()
    {
        GameManager.instance.pause = this.gameObject;

        if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Menu")
        {
            gameObject.SetActive(false);
        }
	}
	
	/// <summary>
	/// Undoes the shop state: it closes all three sliders, restores the level-select wheel and the
	/// cube maze, and reapplies the saved background to the preview. It then hides this button.
	/// </summary>
	public void Back()
    {
        playerSliderAnim.SetBool("Slide", false);
        playerSlider.TurnOff();
        slideCols.SetActive(false);

        cubeSliderAnim.SetBool("Slide", false);
        cubeSlider.TurnOff();

        backgroundSliderAnim.SetBool("Slide", false);
        backgroundSlider.TurnOff();

        buttonParent.SetBool("Drop", false);
        levelSelectWheel.GetComponent<LevelSelectScript>().enabled = true;
        levelSelect.GetComponent<Animator>().SetBool("sink", true);

        // scrollBox is optional and is only disabled when assigned.
        if (scrollBox != null)
        {
            scrollBox.enabled = false;
        }

        miniBackground.material = GameManager.instance.backMaterials[GameManager.instance.backgrounds];

        cubeMaze.GetComponent<Animator>().SetBool("sink", false);

        // The title and menu buttons are restored only if the shop title animator is still in its
        // "Shop" state.
        if (shopTitle.GetComponent<Animator>().GetBool("Shop") == true)
        {
            title.GetComponent<Animator>().SetBool("Shop", false);
            menuButtons.SetActive(true);
        }
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Toggles the menu: it is activated when hidden, and when already visible it is handed to
    /// BlendShapeScript.BlendOut to close instead of being deactivated here.
    /// </summary>
    public void GUI()
    {
        if (!GameManager.instance.menu.activeSelf)
        {
            GameManager.instance.menu.SetActive(true);
        }

        else
        {

            GameManager.instance.menu.GetComponent<BlendShapeScript>().BlendOut();

        }
    }
}
