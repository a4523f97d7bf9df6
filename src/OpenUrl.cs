/*
 * Opens urlLink in the system browser when LoadPage is called.
 */
using UnityEngine;

public class OpenUrl : MonoBehaviour {
    public string urlLink;

    public void LoadPage()
    {
        Application.OpenURL(urlLink);
    }
}
