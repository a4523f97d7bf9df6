/*
 * A touch or mouse joystick drawn with two legacy GUITextures. Pressing sets the base at the
 * pointer, dragging moves the knob within a fixed radius of it, and releasing resets it. Output
 * goes to the static Jvector, the offset in pixels, and to Jnormals, that offset scaled to about
 * -1..1 per axis, for other code to read.
 */
using UnityEngine;

public class JoystickScript : MonoBehaviour
{
    public static Vector2 Jvector;
    public static Vector2 Jnormals;
    public Color activeColor;
    public Color backColor;
    public Color inactiveColor;
    public Texture2D joystick2D;
    public Texture2D background2D;

    GUITexture joystick;
    GUITexture background;
    GameObject backOBJ;
    Vector2 position;
    Vector3 origin;
    int size;
    float length;

    
    void Awake()
    {
        // Destroy takes effect after the frame, so the rest of Awake still runs for a disabled
        // joystick.
        if(!GameManager.instance.joystick)
            Destroy(gameObject);

        gameObject.transform.localScale = new Vector3(0, 0, 0);
        gameObject.transform.position = new Vector3(0, 0, 999);
        length = 25;

        backOBJ = new GameObject("VJR-Joystick Back");
        backOBJ.transform.localScale = new Vector3(0, 0, 0);
        background = backOBJ.AddComponent<GUITexture>();
        background.texture = background2D;
        background.color = inactiveColor;

        // size is the shorter screen side; the knob is drawn at a seventh of it and the base at a
        // sixth.
        if(Screen.width > Screen.height) 
        {
            size = Screen.height;
        } 
        else 
        {
            size = Screen.width;
        }

        Jvector = new Vector2(0, 0);
        joystick = gameObject.AddComponent<GUITexture>();
        joystick.texture = joystick2D;
        joystick.color = inactiveColor;
    }

    void ResetJoystick()
    {
        Jvector = new Vector2(0, 0);
        Jnormals = Jvector;
        joystick.color = inactiveColor;
    }

    /// <summary>
    /// Clamps endPoint to within maxDistance of midPoint; with midpoint (100, 100), end (140, 100)
    /// and a maxDistance of 25 it returns (125, 100).
    /// </summary>
    Vector2 GetRadius(Vector2 midPoint, Vector2 endPoint, float maxDistance)
    {
        Vector2 v = endPoint;
        
        float distance = Vector2.Distance(midPoint, endPoint);

        if(distance > maxDistance)
        {
            v = endPoint - midPoint;
            v.Normalize();
            return v * maxDistance + midPoint;
        }
        return v;
    }

    /// <summary>
    /// Offset from ori to pos, or zero when they coincide.
    /// </summary>
    Vector2 GetControls(Vector2 pos, Vector2 ori)
    {
        Vector2 returnVec = new Vector2();
        float d = Vector2.Distance(pos, ori);
        if(d > 0)
        {
            returnVec = new Vector2(pos.x - ori.x, pos.y - ori.y);
        }

        return returnVec;
    }

    void Update()
    {
        if(Input.GetMouseButtonDown(0) && !GameManager.instance.gamePause)
        {
            origin = Input.mousePosition;
            // The colors light up only if the press is still held 0.1 seconds later, so quick taps
            // leave them inactive.
            Invoke("CheckHold", 0.1f);
        }

        // Dragging is tracked even while the game is paused; only the press that sets origin
        // checks gamePause.
        if(Input.GetMouseButton(0))
        {
            position = Input.mousePosition;
            position = GetRadius(origin, position, length);

            // Centering uses the width and height of the previous rect before it is replaced.
            joystick.pixelInset = new Rect(position.x - joystick.pixelInset.width / 2, position.y - joystick.pixelInset.height / 2, (size/7), (size/7));
            background.pixelInset = new Rect(origin.x - background.pixelInset.width / 2, origin.y - background.pixelInset.height / 2, (size/6), (size/6));
            
            Jvector = GetControls(position, origin);
            // With length 25, a knob pulled 25 pixels to the right gives (1, 0).
            Jnormals = new Vector2(Jvector.x / length, Jvector.y / length);
        }

        if(Input.GetMouseButtonUp(0))
        {
            background.color = inactiveColor;
            joystick.color = inactiveColor;
            ResetJoystick();
        }
    }

    void CheckHold()
    {
        if(Input.GetMouseButton(0))
        {
            background.color = backColor;
            joystick.color = activeColor;
        }
    }
}
