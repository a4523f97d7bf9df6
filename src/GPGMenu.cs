/*
 * Drives a Google Play Games sign-in panel. ShowMenu opens it, sets the name label and which of
 * the sign-in and sign-out buttons shows from the current sign-in state, and shows the auto-login
 * object when the stored GPGAuto flag is 1. SignIn disables its button and flips its children for
 * the wait, then restores them in the callback whatever the outcome.
 */
using UnityEngine;
using UnityEngine.UI;
using GooglePlayGames;

public class GPGMenu : MonoBehaviour 
{
    public Text gpgName;
    public GameObject autoLogin;
    public GameObject signIn;
    public GameObject signOut;

    public void ShowMenu()
    {
        gameObject.SetActive(true);

        if(ZPlayerPrefs.GetInt("GPGAuto") == 1)
            autoLogin.SetActive(true);
        else
            autoLogin.SetActive(false);

        if(Social.localUser.authenticated)
        {
            gpgName.text = "Logged in as " + Social.localUser.userName;
            signIn.SetActive(false);
            signOut.SetActive(true);
        }
        else
        {
            gpgName.text = "Not logged in";
            signIn.SetActive(true);
            signOut.SetActive(false);
        }
    }

    public void SignIn()
    {
        LoadingButton(signIn);
        Social.localUser.Authenticate((bool success) =>
            {
                DoneButton(signIn);
                if (success)
                {
                    gpgName.text = "Logged in as " + Social.localUser.userName;
                    signIn.SetActive(false);
                    signOut.SetActive(true);
                }
            });
    }

    public void SignOut()
    {
        PlayGamesPlatform.Instance.SignOut();
        gpgName.text = "Not logged in";
        signIn.SetActive(true);
        signOut.SetActive(false);
    }

    public void ViewLeaderboards()
    {
        Social.ShowLeaderboardUI();
    }

    /// <summary>
    /// Only flips the object's active state; this code does not write the GPGAuto flag.
    /// </summary>
    public void AutoLoginSetting()
    {
        if(autoLogin.activeSelf)
            autoLogin.SetActive(false);
        else
            autoLogin.SetActive(true);
    }

    public void ShowSaves()
    {
        GameProgress.instance.ShowSelectUI();
    }

    /// <summary>
    /// Inverts every child's active state, so this and DoneButton must be called in pairs to return
    /// the children to how they were.
    /// </summary>
    void LoadingButton(GameObject g)
    {
        g.GetComponent<Button>().enabled = false;

        foreach(Transform child in g.transform)
        {
            child.gameObject.SetActive(!child.gameObject.activeSelf);
        }
    }

    void DoneButton(GameObject g)
    {
        g.GetComponent<Button>().enabled = true;

        foreach(Transform child in g.transform)
        {
            child.gameObject.SetActive(!child.gameObject.activeSelf);
        }
    }
}
