/*
 * After 0.1 s, shows GameManager's coin count padded to two digits and registers this Text; Start
 * registers the parent as coinImage.
 */
using UnityEngine;
using UnityEngine.UI;
public class CoinText : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        Invoke("GetCoins", 0.1f);
        GameManager.instance.coinImage = transform.parent.gameObject;
    }
    void GetCoins()
    {
        GetComponent<Text>().text = GameManager.instance.coins.ToString("00");
        GameManager.instance.coinText = GetComponent<Text>();
    }
}
