/*
 * Builds a layout of cubes from an image: each pixel that equals one of four inspector colors
 * spawns that color's prefab, and other pixels leave their cell empty. GetPixels returns rows from
 * the bottom-left, and each pixel advances the grid cell whether or not something spawned.
 */
using UnityEngine;

public class colorscript : MonoBehaviour {
    public int xSize;
    public int zSize;
    public Texture2D imageToRead;
    public Color blue;
    public Color red;
    public Color green;
    public Color yellow;
    public GameObject redCube;
    public GameObject greenCube;
    public GameObject blueCube;
    public GameObject yellowCube;
    public Color[] pixels;
    public float spacing = 1.5f;
    int x = 0;
    int z = 0;
    // Use this for initialization
    void Start () {
        Spawn();
	}

    void Spawn()
    {
        pixels = imageToRead.GetPixels(0, 0, imageToRead.width, imageToRead.height);
        for (int i = 0; i < pixels.Length; i++)
        {
            if (pixels[i] == blue)
            {
                // Cell (x, z) sits at offset (x - 2, 0.5, z - 2) from this object, one unit per
                // cell.
                Instantiate(blueCube, new Vector3(transform.position.x - 2f + x, transform.position.y + 0.5f, transform.position.z - 2f + z), Quaternion.identity);
            } else if (pixels[i] == green)
            {
                Instantiate(greenCube, new Vector3(transform.position.x - 2f + x, transform.position.y + 0.5f, transform.position.z - 2f + z), Quaternion.identity);
            }
            else if (pixels[i] == red)
            {
                Instantiate(redCube, new Vector3(transform.position.x - 2f + x, transform.position.y + 0.5f, transform.position.z - 2f + z), Quaternion.identity);
            }
            else if (pixels[i] == yellow)
            {
                Instantiate(yellowCube, new Vector3(transform.position.x - 2f + x, transform.position.y + 0.5f, transform.position.z - 2f + z), Quaternion.identity);
            }
            // x wraps after xSize cells whatever the image width; for example, with xSize 4 and an
            // image 8 pixels wide, each image row fills two z rows.
            if (x < xSize - 1)
            {
                x++;
            } else
            {
                z++;
                x = 0;
            }
        }
    }
}
