/*
 * Drives an on-screen joystick thumb: while pressed, it moves the thumb to the touch point each
 * frame, keeps it within m_fRadius of the centre and exposes the offset as a ground-plane
 * direction through pDir. OnPress toggles the pressed state, and on release it snaps the thumb
 * back and zeroes the direction. Start must run first so that the UI camera used for the
 * screen-to-world conversion is found.
 */
using UnityEngine;
using UnityEngine.UI;

public class JoystickThumb : MonoBehaviour {

    /// <summary>
    /// Set to zero on every press, so the thumb's offset is measured from the parent's local
    /// origin.
    /// </summary>
    Vector3 m_center;		    // Joystick press position
    public float m_fRadius = 100;	// Joystick area radius
    public int pClickGestureID { get; set; }

    bool m_bIsPressed = false;	// Whether to press or not
    Color m_thumbColor = new Color(1.0f, 109f/255f, 15f/255f);	        // Define thumb's color

    // The direction of ball moving .
    Vector3 m_dir = Vector3.zero;
    public Vector3 pDir { get { return m_dir; } }
    private Image m_thumbSprite;
    Camera m_uiCamera;
    // Use this for initialization
    void Start () {
        m_thumbSprite = transform.GetChild(0).GetComponent<Image>();
        m_uiCamera = GameObject.Find("UICamera").GetComponent<Camera>();
    }
    // Define thumb's color property 
    public Color ThumbColor
    {
        get
        {
            return m_thumbColor;
        }
        set
        {
            m_thumbColor = value;
        }
    }

    // Press the joystick
    public void OnPress(bool pressed)
    {

        if (enabled && gameObject.activeInHierarchy)
        {
            m_bIsPressed = pressed;
            if (m_bIsPressed)
            {
                m_center = Vector3.zero;
            }
            else
            {
                transform.localPosition = m_center;
                // Zeroing the direction here stops movement on release, because Update only writes
                // m_dir while pressed.
                m_dir = Vector2.zero;
            }
        }
    }


    // Update is called once per frame
    void Update()
    {

        if (Input.touchCount > 0)
        {
            // Every qualifying touch repositions the thumb, so with several touches the last one
            // in the array decides the frame's direction.
            for (int i = 0; i < Input.touches.Length; i++)
            {
                Touch touch = Input.GetTouch(i);
                if (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
                {
                    if (m_bIsPressed)
                    {
                        Ray ray = UIManage.Instance.pCamera2D.ScreenPointToRay(touch.position);
                        RaycastHit hit;
                        if (Physics.Raycast(ray, out hit, float.MaxValue))
                        {
                            // Touches that hit a Button-tagged collider through the 2D UI camera
                            // are skipped, so pressing a button doesn't drag the thumb.
                            if (hit.transform.tag == "Button")
                            {
                                continue;
                            }
                        }

                        Vector3 screenPos = m_uiCamera.WorldToScreenPoint(transform.position);
                        Vector3 touchPos = touch.position;
                        // Using the thumb's own screen depth keeps the converted world point in
                        // the thumb's plane.
                        touchPos.z = screenPos.z;
                        Vector3 outpos = m_uiCamera.ScreenToWorldPoint(touchPos);
                        transform.position = outpos;	// Update thumb position
                        if (Vector3.Distance(m_center, transform.localPosition) > m_fRadius)
                        {
                            transform.localPosition = Vector3.ClampMagnitude(transform.localPosition, m_fRadius);	// restrict thumb position in the area 
                        }
                        // Screen-space Y becomes world Z: a local offset of (60, 80, 0) gives
                        // m_dir (60, 0, 80). With radius 100, an offset of (120, 0, 0) is first
                        // clamped to (100, 0, 0).
                        Vector3 v = transform.localPosition - m_center;
                        m_dir = new Vector3(v.x, 0, v.y);

                    }
                }
            }
        }
    }

    private bool RayCheck(Vector3 _pos)
    {
        Ray ray = m_uiCamera.ScreenPointToRay(_pos);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, float.MaxValue))
        {
            if (hit.transform.tag == "RadialJoy")
            {
                return true;
            }
        }
        return false;
    }
}
