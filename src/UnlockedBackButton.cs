/*
 * On a click on this object's collider, calls unlock.End, or End2 when end2 is true.
 */
using UnityEngine;

public class UnlockedBackButton : MonoBehaviour {
    public UnlockScript unlock;
    public bool end2;

    void OnMouseDown()
    {
        if (end2 != true)
        {
            unlock.End();
        }
        else
        {
            unlock.End2();
        }
    }
}
