/*
 * Runs an upgrade shop panel for three player stats: trail length, power-up duration and field of
 * view. Start derives each stat's cost, value label and rank from values held on
 * GameManager.instance. Each purchase method checks coins, raises the stat, charges the cost,
 * recomputes cost and labels with the same formulas as Start, and saves. Enabling the panel pauses
 * play. Hide schedules callbacks that restore the button, resume play and deactivate the panel,
 * while Exit only slides the panel out and deactivates it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Upgrades : MonoBehaviour
{
    public GameObject button;
    public SnapCam camScript;
    public Animator anim;
    public GameObject maxRank;
    /// <summary>
    /// Index 0 is trail, 1 is power-up and 2 is FOV, and the same indices are used in actualText,
    /// price, notEnough and rank, so each array needs at least three elements.
    /// </summary>
    public int[] cost;
    public Text[] actualText;
    public Text[] price;
    public GameObject[] notEnough;
    public Text[] rank;
    private GameObject player;
    private MoveToMouse playerScript;
    private bool hide;

    void Start()
    {
        int _trailTime = GameManager.instance.playerTrailTime;
        // A trail time of 6 gives cost 3 and rank (6-4)*0.5+1 = 2. Each upgrade adds 2, so every
        // rank costs 2 more coins than the last.
        cost[0] = _trailTime - 3;
        actualText[0].text = _trailTime + " Meters";
        price[0].text = cost[0] + "c";
        rank[0].text = "Rank " + ((_trailTime - 4) * 0.5f + 1);
        float _powerUpTime = GameManager.instance.playerPowerUpTime;
        // A power-up time of 12 gives cost 48-35 = 13 and rank (12-10)*2+1 = 5. Each 0.5 second
        // step raises the cost by 2.
        cost[1] = (int)(_powerUpTime * 4) - 35;
        actualText[1].text = _powerUpTime + " Seconds";
        price[1].text = cost[1] + "c";
        rank[1].text = "Rank " + ((_powerUpTime - 10f) * 2 + 1);
        int _fov = GameManager.instance.playerFOV;
        // An FOV of 14 gives rank 2 and cost 75+2*25 = 125. Each step of 2 adds 25 to the cost.
        cost[2] = Mathf.CeilToInt(75 + ((_fov - 12) * 0.5f + 1) * 25);
        actualText[2].text = GameManager.instance.currentFOV + " x " + GameManager.instance.currentFOV;
        price[2].text = cost[2] + "c";
        rank[2].text = "Rank " + ((_fov - 12) * 0.5f + 1);

        // At an FOV of 30 the price label is replaced by the max-rank marker.
        if (GameManager.instance.playerFOV == 30)
        {
            maxRank.SetActive(true);
            price[2].gameObject.SetActive(false);
        }
    }

    void OnEnable()
    {
        Invoke("HideButton", 0.15f);
        PauseStart();
    }

    public void Hide()
    {
        // This flag stops repeated calls from queuing duplicate timers until ShowButton clears it.
        if (!hide)
        {
            Invoke("ShowButton", 0.75f);
            Invoke("PlayStart", 0.75f);
            Invoke("Disable", 1f);
            hide = true;
        }
    }

    void HideButton()
    {
        button.SetActive(false);
    }

    void ShowButton()
    {
        button.SetActive(true);
        hide = false;
    }

    void HideNotEnough()
    {
        foreach (var item in notEnough)
        {
            item.SetActive(false);
        }
    }

    void PauseStart()
    {
        // The player is looked up once and cached. The upgrade methods use playerScript without
        // this lookup, so they rely on OnEnable having already run PauseStart.
        if (player == null)
        {
            player = GameManager.instance.player;
            playerScript = player.GetComponent<MoveToMouse>();
        }

        playerScript.gameStart = false;
        GameManager.instance.gamePause = true;
    }

    void PlayStart()
    {
        if (player == null)
        {
            player = GameManager.instance.player;
            playerScript = player.GetComponent<MoveToMouse>();
        }

        playerScript.gameStart = true;
        GameManager.instance.gamePause = false;
    }

    public void UpgradeTrail()
    {
        if (GameManager.instance.coins >= cost[0])
        {
            // The compound assignment stores the new value on GameManager and also copies it into
            // n.
            int n = GameManager.instance.playerTrailTime += 2;
            GameManager.instance.AddCoin(-cost[0], false);
            playerScript.trailTime = n;
            actualText[0].text = n + " Meters";
            cost[0] = n - 3;
            price[0].text = cost[0] + "c";
            rank[0].text = "Rank " + ((n - 4) * 0.5f + 1);
            GameManager.instance.SaveGame();
        }
        else
        {
            notEnough[0].SetActive(true);
            // After two seconds this hides every warning, not only this one.
            Invoke("HideNotEnough", 2f);
        }
    }

    public void UpgradePowerUp()
    {
        if (GameManager.instance.coins >= cost[1])
        {
            float n = GameManager.instance.playerPowerUpTime += 0.5f;
            GameManager.instance.AddCoin(-cost[1], false);
            playerScript.powerUpTime = n;
            actualText[1].text = n + " Seconds";
            cost[1] = (int)(n * 4) - 35;
            price[1].text = cost[1] + "c";
            rank[1].text = "Rank " + ((n - 10f) * 2 + 1);
            GameManager.instance.SaveGame();
        }
        else
        {
            notEnough[1].SetActive(true);
            Invoke("HideNotEnough", 2f);
        }
    }

    public void UpgradeFOV()
    {
        if (GameManager.instance.playerFOV < 30)
        {
            if (GameManager.instance.coins >= cost[2])
            {
                float n = GameManager.instance.playerFOV += 2;
                GameManager.instance.currentFOV += 2;
                camScript.UpdateCam();
                GameManager.instance.AddCoin(-cost[2], false);
                actualText[2].text = GameManager.instance.currentFOV + " x " + GameManager.instance.currentFOV;
                cost[2] = Mathf.CeilToInt(75 + ((n - 12f) * 0.5f + 1) * 25);
                price[2].text = cost[2] + "c";
                rank[2].text = "Rank " + ((n - 12f) * 0.5f + 1);
                GameManager.instance.SaveGame();
            }
            else
            {
                notEnough[2].SetActive(true);
                Invoke("HideNotEnough", 2f);
            }

            // This check runs after any purchase attempt, so reaching the cap immediately swaps in
            // the max-rank marker.
            if (GameManager.instance.playerFOV == 30)
            {
                maxRank.SetActive(true);
                price[2].gameObject.SetActive(false);
            }
        }
    }

    public void UpdateFOVText()
    {
        actualText[2].text = GameManager.instance.currentFOV + " x " + GameManager.instance.currentFOV;
    }

    public void Exit()
    {
        // Clearing hide lets a later Hide schedule its timers again. This path does not resume
        // play or show the button.
        anim.SetBool("Slide", false);
        hide = false;
        Invoke("Disable", 1f);
    }

    void Disable()
    {
        gameObject.SetActive(false);
    }
}
