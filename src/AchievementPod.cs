/*
 * UI references for one achievement entry that the manager fills in.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementPod : MonoBehaviour 
{
    public Text aName;
    public Text aDesc;
    public Image aImg;
    public Image backImg;
}
