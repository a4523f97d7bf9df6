/*
 * Builds and runs the prize reel for one category. Start fills a strip of child objects, either
 * from the locked entries of the chosen unlock array or from random coin prizes, moves the strip
 * into place and calls Shuffle. Shuffle scrambles the objects' positions and starts DoSpin. DoSpin
 * slides the strip along z, unlocks unlockValue or adds that many coins, sets lastUnlock, shows
 * the texts and back button and saves the game. The prize comes from unlockValue and
 * unlockedObject, not from where the strip stops.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UnlockSpinner : MonoBehaviour {

    /// <summary>
    /// Distance DoSpin moves the strip along local z.
    /// </summary>
    public float spinLength;  // Length of spinner
    /// <summary>
    /// maxItems is the number of fill passes and is zeroed to end them early; itemAmount counts
    /// every object spawned.
    /// </summary>
    public int maxItems, itemAmount;
    public int spacing = 0;  // How much to space the objects
    public int yPos = 20;
    public GameObject cube,coinStack,chest,background;
    public int unlockValue;

    public UnlockedText textScript;
    /// <summary>
    /// Must be exactly "Cube", "Ball", "Background" or "Coins"; any other value leaves length at 0,
    /// so nothing spawns.
    /// </summary>
    public string whichObject;
    public List<GameObject> objectList = new List<GameObject>();

    public GameObject unlockedObject, unlockText1, unlockText2, backButton;
    GameObject newCoin;
    public string[] cubeNames, ballNames, backgroundNames;
    public Material neonBall;
    int length;
    // Use this for initialization
    void Start () {
       
        Vector3 newPos = new Vector3();

        if (whichObject == "Cube"){
            length = GameManager.instance.skinUnlock.Length;
        } if (whichObject == "Ball"){
            length = GameManager.instance.ballUnlock.Length;
        } if (whichObject == "Background"){
            length = GameManager.instance.backgroundUnlock.Length;
        } if (whichObject == "Coins") {
            length = 1;
        }

        // Each pass adds every locked entry once. For example, with 4 locked cubes and maxItems
        // 10, itemAmount is 4, 8, then 12 after three passes; 12 exceeds 10, so maxItems becomes 0
        // and the loop stops with 12 objects. Coins add one per pass, which gives exactly maxItems
        // coins.
        for(int x = 0; x < maxItems; x++){
            for (int i = 0; i < length; i++){
                if (whichObject == "Cube") {
                        if (GameManager.instance.skinUnlock[i] != true)
                    {
                        GameObject obj = Instantiate(cube, Vector3.zero, transform.rotation);
                        obj.transform.parent = gameObject.transform;

                        obj.transform.localPosition += newPos;
                        obj.GetComponent<Renderer>().material = GameManager.instance.cubeMaterials[i];
                        // Each object keeps its array index in skinValue.
                        obj.GetComponent<ScaleSpinnerCube>().skinValue = i;
                        newPos.x += spacing;
                        itemAmount++;
                        objectList.Add(obj);
                    }
                } else if (whichObject == "Ball"){
                        if (GameManager.instance.ballUnlock[i] != true)
                    {
                        GameObject obj = Instantiate(cube, Vector3.zero, transform.rotation);
                        obj.transform.parent = gameObject.transform;

                        obj.transform.localPosition += newPos;
                        // Ball index 9 takes the neonBall material instead of a texture from
                        // ballTextures.
                        if (i != 9)
                        {
                            obj.GetComponent<Renderer>().material.SetTexture("_MainTex", GameManager.instance.ballTextures[i]);
                        } else {
                            obj.GetComponent<Renderer>().material = neonBall;
                        }
                        
                        obj.GetComponent<ScaleSpinnerCube>().skinValue = i;
                        newPos.x += spacing;
                        itemAmount++;
                        objectList.Add(obj);
                    }
                } else if (whichObject == "Background") {
                        if (GameManager.instance.backgroundUnlock[i] != true)
                        {
                            GameObject obj = Instantiate(cube, Vector3.zero, transform.rotation);
                            obj.transform.parent = gameObject.transform;

                            obj.transform.localPosition += newPos;
                            // Background tiles are turned 180 degrees about z.
                            obj.transform.localEulerAngles = new Vector3(0, 0, 180);
                            obj.GetComponent<Renderer>().material = GameManager.instance.backMaterials[i];
                            obj.GetComponent<ScaleSpinnerCube>().skinValue = i;
                            newPos.x += spacing;
                            itemAmount++;
                            objectList.Add(obj);
                        }
                } else if (whichObject == "Coins") {
                    // Each coin slot is the cube prefab with chance 0.7, coinStack with 0.3 × 0.7
                    // = 0.21, and chest with 0.09.
                    if (Random.value <= 0.7f) {
                        newCoin = Instantiate(cube, Vector3.zero, transform.rotation);
                    } else {
                        if (Random.value <= 0.7f)
                        {
                            newCoin = Instantiate(coinStack, Vector3.zero, transform.rotation);
                        } else {
                            newCoin = Instantiate(chest, Vector3.zero, transform.rotation);
                        }
                    }
                    newCoin.transform.parent = gameObject.transform;
                    newCoin.transform.localPosition += newPos;
                    
                    newPos.x += spacing;
                    itemAmount++;
                    objectList.Add(newCoin);

                }
            }

            if (itemAmount > maxItems){
                maxItems = 0;
            }
        }
       
        // Move spinner back to centre 
        transform.localPosition -= new Vector3(2,yPos, 0-(spacing*50));
        // Shuffle objects
        Shuffle();
	}

    // Shuffle objects
    private void Shuffle() {
        // Swaps each object's world position with that of a randomly chosen object, possibly
        // itself, in cnt swaps. objectList keeps its order; only the positions change.
        int cnt = objectList.Count;
        for (int i = 0; i < cnt; i++)
        {
            Transform a = objectList[i].transform;
            Transform b = objectList[Random.Range(0, cnt)].transform;
            Vector3 c = a.position;
            a.position = b.position;
            b.position = c;
        }
        // Start spinner
        StartCoroutine(DoSpin());
    }

    // Move spinner
    public IEnumerator DoSpin()
    {
        float journey = 0f;
        // Subtracting (0, 0, -spinLength) gives a target spinLength further along local +z.
        Vector3 newPos = transform.localPosition - new Vector3(0, 0, 0-spinLength);

        // Each step lerps from the current position, so the motion eases out. journey grows by
        // 0.02 × deltaTime per step; at about 0.0167 s per frame that is roughly 300 steps of at
        // least 0.02 s each, so the slide lasts about 6 s or more.
        while (journey <= 0.1f)
        {
            transform.localPosition = Vector3.Lerp(transform.localPosition, newPos, journey);
            journey += 0.02f * Time.deltaTime;
            yield return new WaitForSeconds(0.02f);
        }
        
            if (whichObject == "Cube") {
                // unlockValue must be a valid index into both the unlock array and its name array.
                GameManager.instance.skinUnlock[unlockValue] = true;
                GameManager.instance.lastUnlock = cubeNames[unlockValue];
                print("Cube " + unlockValue);
            unlockedObject.GetComponent<ScaleSpinnerCube>().ChildActivate();
            unlockedObject.GetComponent<Animator>().enabled = false;
        }

            if (whichObject == "Ball") {
                GameManager.instance.ballUnlock[unlockValue] = true;
                GameManager.instance.lastUnlock = ballNames[unlockValue];
                print("Ball " + unlockValue);
                unlockedObject.GetComponent<ScaleSpinnerCube>().ChildActivate();
                unlockedObject.GetComponent<Animator>().enabled = false;
            }
            if (whichObject == "Background") {
                GameManager.instance.backgroundUnlock[unlockValue] = true;
                GameManager.instance.lastUnlock = backgroundNames[unlockValue];
                print("Background " + unlockValue);
                unlockedObject.GetComponent<ScaleSpinnerCube>().ChildActivate();
            }
        if (whichObject == "Coins") {
            GameManager.instance.AddCoin(unlockValue,false);
            GameManager.instance.lastUnlock = unlockValue + " Coins";
            unlockedObject.GetComponent<ScaleSpinnerCube>().ChildActivate();
        }
            // Text copies lastUnlock into the label, so it must come after lastUnlock is assigned
            // above.
            textScript.Text();
            unlockText1.SetActive(true);
            // The second text appears one second after the first.
            Invoke("TurnOnText", 1.0f);
            GameManager.instance.SaveGame();
            backButton.SetActive(true);
        }

    void TurnOnText() {
        unlockText2.SetActive(true);
    }
}
