/*
 * Keeps a background sized to the orthographic camera and turns it slowly as the camera pivot
 * rolls.
 */
using UnityEngine;
using System.Collections;

public class BackgroundScale : MonoBehaviour {
    GameObject cam;
    public Transform camPivot;
    Vector3 worldRot;
    Quaternion startRot;
    float oldZ;
    float newZ;

    void Start () {
        cam = GameObject.FindWithTag("MainCamera");
        StartCoroutine(ScaleWithCam());
        camPivot = transform.parent.parent;
        startRot = transform.rotation;
    }

    /// <summary>
    /// Scale tracks the camera only for the first 5 seconds, at orthographicSize / 4.2 (4.2 gives
    /// scale 1).
    /// </summary>
    IEnumerator ScaleWithCam()
    {
        float time = 0;
        while (time < 5)
        {
            transform.localScale = Vector3.one * (cam.GetComponent<Camera>().orthographicSize / 4.2f);
            time += Time.deltaTime;
            yield return null;
        }
    }

	void LateUpdate () {
        worldRot = camPivot.localEulerAngles;

        // The roll change is scaled by 0.2, so a 360° wrap shows up as ±72; going from 359 to 1
        // gives -71.6, then +72 = 0.4.
        newZ = (worldRot.z - oldZ) * 0.2f;
        //normalization issue
        if(worldRot.z < oldZ - 180)
        {
            newZ += 72f;
        }

        if(worldRot.z > oldZ + 180)
        {
            newZ -= 72f;
        }

        // The turn is limited to 0.2° per frame.
        newZ = Mathf.Clamp(newZ, -0.2f, 0.2f);
        Vector3 euler = new Vector3(0, newZ, 0);

        transform.Rotate(euler);
        oldZ = worldRot.z;
	}
}
