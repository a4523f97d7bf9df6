/*
 * Turns device tilt, arrow keys or an on-screen joystick into a per-frame target point for the
 * MoveToMouse component on the same object. OnEnable caches the components and picks joystick mode
 * once. Update then builds an input vector, maps it onto the main camera's axes and writes the
 * result to MoveToMouse.pos, but only after the game has started and before it is won.
 */
using UnityEngine;
using UnityEngine.UI;

public class AccelerometerScript : MonoBehaviour {
    public float speed;
    public Text accX;
    public Text accZ;
    public Vector3 defaultAcceleration;
    MoveToMouse playerScript;
    public bool reverse;
    public bool sphereMaze;
    public Vector3 acceleration;
    public Vector3 targetPoint;
    public GameObject cam;
    Rigidbody rigid;
    bool joystick;
    Vector2 joyValue;

    void OnEnable()
    {
        rigid = GetComponent<Rigidbody>();
        playerScript = GetComponent<MoveToMouse>();
        // Resting tilt of the device, subtracted so that holding it at this angle gives no
        // movement.
        defaultAcceleration = new Vector3(0, 0, 0.6f);
        cam = Camera.main.gameObject;

        // Joystick mode is fixed here; changing the GameManager setting later has no effect until
        // the component is re-enabled.
        if (GameManager.instance.joystick && !playerScript.randomMaze)
        {
            joystick = true;
        }
    }

    void Update()
    {
        if (!playerScript.winner && playerScript.gameStart)
        {
            if (!joystick)
            {
                // Z is negated so that tilting the top of the device away gives a positive forward
                // value.
                acceleration = new Vector3(Input.acceleration.x, Input.acceleration.y, Input.acceleration.z * -1);

                acceleration -= defaultAcceleration;

                // Vertical tilt is dropped, so only x and z steer.
                acceleration.y = 0;

                // Each axis is clamped to ±0.1; a raw x of 0.3 becomes 0.1 and ends as 0.05 along
                // camera right after the 0.5 scale below.
                if (acceleration.x > 0.1f)
                    acceleration.x = 0.1f;

                if (acceleration.x < -0.1f)
                    acceleration.x = -0.1f;

                if (acceleration.z > 0.1f)
                    acceleration.z = 0.1f;

                if (acceleration.z < -0.1f)
                    acceleration.z = -0.1f;

                // Arrow keys run after the clamp and override tilt with full-range values.
                if (Input.GetKey(KeyCode.LeftArrow))
                    acceleration.x = -0.1f;

                if (Input.GetKey(KeyCode.RightArrow))
                    acceleration.x = 0.1f;

                if (Input.GetKey(KeyCode.UpArrow))
                    acceleration.z = 0.1f;

                if (Input.GetKey(KeyCode.DownArrow))
                    acceleration.z = -0.1f;
            }

            else
            {
                // Joystick values are used unclamped; sphere mazes also get a constant forward
                // push through y.
                joyValue = JoystickScript.Jnormals;
                acceleration.x = joyValue.x;
                acceleration.z = joyValue.y;
                if (sphereMaze)
                {
                    acceleration.y = 1f;
                }
            }

            // Input x follows camera right, z follows camera up and y follows camera forward, so
            // steering stays screen-relative as the camera turns.
            Vector3 cameraRelativeRight = cam.transform.right * acceleration.x;
            Vector3 cameraRelativeUp = cam.transform.up * acceleration.z;
            Vector3 cameraRelativeFor = cam.transform.forward * acceleration.y;

            targetPoint = cameraRelativeRight + cameraRelativeUp + cameraRelativeFor;
            playerScript.pos = transform.position + targetPoint * 0.5f;

        }
    }
}
