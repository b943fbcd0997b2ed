using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/* This class is responsible for getting user input and moving a cursor
 Here is a short description of how I calculate the velocity
 Store the gameobject position whenever it's pressed
 Get the mouse position from the finger/mouse event and calculate the cursor position in game world (normally it only works in 3d so i used a left hand rule approach)
 Get the distance between the change in position 
 Add the change in position to the original position of gameobject for a continuous effect and velocity
 * */
public class TouchController : MonoBehaviour
{

     float desired_speed = 1;






    /// <summary>
    /// Changed only through OnChange; nothing shown here reads it.
    /// </summary>
    static float sensitivity = 10.0f;

    public static TouchController instance;
    public MissionManager missionManager;
    public Image dark_bg;

    //variables to test -->> debug variables
    public GameObject go_ft;
    public GameObject go_lt;
    public GameObject go_or;

    public InputField inputField;

  [HideInInspector]   public Texture2D texture;     // Texture to be changed
  
     Material mat;        // Material to be affected

    // the controller's original position
    Vector3 original_pos = Vector3.forward * 10;
    // The first position of the mouse when it makes contact
    Vector3 firstTouch_Pos = Vector3.zero;
    // The last position of the mouse after holding down for a period
    Vector3 lastTouch_Pos = Vector3.zero;
    // The final position where the drag terminates (mouse is released);
    Vector3 m_offset = Vector3.zero;
    // Used for distance calculation
    Vector3 dist = Vector3.zero;

    //delay to wait before object fall
    public static float delay;

    public static bool hasSlowMode;

    //use for testing
    public bool simulateLastGame;

    public Collider2D activeCollider;


    private List<Vector3> firstTouchPath = new List<Vector3>();
    private List<Vector3> lastTouchPath = new List<Vector3>();
    private List<Vector3> originalPath = new List<Vector3>();

    public Properties[] properties;


    public SpriteRenderer spriteRenderer;
    public Transform trans;
    Vector3 my_pos;
    /// <summary>
    /// Fixed 60 fps with vsync off, because calculatePos divides by Time.deltaTime.
    /// </summary>
    void Awake()
    {
        instance = this;
        Application.targetFrameRate = 60;
        QualitySettings.vSyncCount = 0;
    }

    void Update()
    {
        // Eases timeScale toward desired_speed in steps of 0.05 and stops once it is within 0.055,
        // e.g. 1.0 goes to 0.1 in about 18 frames.
        if (hasSlowMode && GameManager.isRunning)
        {
            if (!(Time.timeScale >= desired_speed - 0.055f && Time.timeScale <= desired_speed + 0.055f ))
            {
                if (Time.timeScale > desired_speed)
                {
                    Time.timeScale -= 0.05f;
                }
                else if (Time.timeScale < desired_speed)
                {
                    Time.timeScale += 0.05f;
                }
            }

            Debug.Log("Time Scale : " + Time.timeScale);
        }

        // While the delay runs, the shield copies the camera's velocity and the recorded path
        // lists are cleared.
        if (delay >= 0)
        {
            delay -= Time.deltaTime;
            GetComponent<Rigidbody2D>().velocity = GameManager.instance.components.cameraController.rigid.velocity;

            firstTouchPath = new List<Vector3>();
            lastTouchPath = new List<Vector3>();
            originalPath = new List<Vector3>();
        }
        else
        {
            if (GameManager.isRunning)
                calculatePos();
        }
    }


    public void Start()
    {
        transform.position = Vector3.forward * 10;
        firstTouchPath = new List<Vector3>();
        lastTouchPath = new List<Vector3>();
        originalPath = new List<Vector3>();
    }


    public void SetActive(bool isActive, bool isNormalStart = true)
    {


        if(isActive)
        {
            transform.position = Vector3.forward * 10;
            GetComponent<Rigidbody2D>().velocity = GameManager.instance.components.cameraController.rigid.velocity;
            // Any non-negative delay makes the next Update take the follow-camera branch; both
            // values run out within one frame.
            delay = isNormalStart ? 0.0000001f : 0.00000001f;
            m_offset = Vector3.zero;
            // Target is reset together with m_offset so the first drag measures from zero.
            original_pos = Vector3.zero;
        }

        // The collider changes only after the 0.2 s fade, so the shield stays solid while it fades
        // out.
        GetComponent<SpriteRenderer>().DOColor(isActive? Color.white : new Color(1,1,1,0), 0.2f).OnComplete(() => {
            activeCollider.enabled = isActive;                       
        });
    }

    /// <summary>
    /// Drives the shield as a velocity, not a position: camera velocity plus 0.6 of the gap to the
    /// target per frame. At 60 fps a 1-unit gap gives 0.6 / (1/60) = 36 units per second extra.
    /// </summary>
    private void calculatePos()
    {
        // Get the starting position in world space
        go_ft.transform.localPosition = firstTouch_Pos + Vector3.forward * 10;
        go_lt.transform.localPosition = lastTouch_Pos + Vector3.forward * 10;
        go_or.transform.localPosition = original_pos + Vector3.forward * 10;

         // These lists grow every running frame and are cleared only during the delay or on Start.
         firstTouchPath.Add(go_ft.transform.localPosition);
         lastTouchPath.Add(go_lt.transform.localPosition);
         originalPath.Add(go_or.transform.localPosition);

        // Drag Effect

        // Minus vector manipulation

        my_pos = transform.localPosition;

        Vector2 new_direction = original_pos - my_pos;
        GetComponent<Rigidbody2D>().velocity = GameManager.instance.components.cameraController.rigid.velocity + new_direction * 0.6f/ Time.deltaTime;
    }


    public void OnChange()
    {
        float value = 10.0f;
        // Invalid input leaves sensitivity unchanged.
        if (float.TryParse(inputField.text.Trim(), out value))
        {
            sensitivity = value;
        }
    }

    public void OnDown()
    {
        if (!GameManager.isRunning)
            return;



        // The first touch of a challenge or New Year run starts it and activates the shield
        // without the normal start.
        if (GameManager.instance.mode == GameManager.Mode.Challenge && !ChallengeManager.isStarted)
        {
            GameManager.instance.CheckTouch();
            ChallengeManager.isStarted = true;
            SetActive(true, false);
        }
        if (GameManager.instance.mode == GameManager.Mode.NewYear && !ChallengeManager.isStarted)
        {
            GameManager.instance.CheckTouch();
            ChallengeManager.isStarted = true;
            SetActive(true, false);
        }
        if (GameManager.instance.handAnim.activeSelf) {
            GameManager.instance.CheckTouch();
            SetActive(true, false);

            if (GameManager.instance.mode == GameManager.Mode.Season)
                GameManager.instance.components.uiManager.panels.seasonGameIn.SetActive(false);
        }

       
        // The drag is measured from the shield's current position, so touching again does not make
        // it jump.
        m_offset = transform.localPosition;
        // Store the offset between the touch and the cursor's original position

        // Get the starting screen position
        Vector3 screen_pos = Input.mousePosition;

        // Using Left hand rule -> transform 3d world screen resolution to orthographic Camera
        Vector3 world_point = Camera.main.ScreenToWorldPoint(screen_pos);
        // The z value is dropped so only x and y remain for the 2D drag.
        world_point.z = 0;
        // Store the world position where the mouse was contact
        firstTouch_Pos = world_point - Camera.main.transform.position;
        // Both touch points start together, so the distance at touch-down is zero.
        lastTouch_Pos = firstTouch_Pos;

        if (hasSlowMode)
            speedUp();
    }


    public void OnUp()
    {
        if (!GameManager.isRunning)
            return;

        m_offset = transform.localPosition;

        if (hasSlowMode)
            slowDown();

        
    }

   public void OnDrag()
    {


        if (!GameManager.isRunning)
            return;

        // Raycasted mouse position, we are using left hand rule approach here where all z axises are equal to 0 (as p in orthographic camera). P=(x,y,0)
        Vector3 screen_pos = Input.mousePosition;
        Vector3 world_point = Camera.main.ScreenToWorldPoint(screen_pos);
        world_point.z = 0;
         // The camera position is subtracted because the shield moves with the camera, so
         // positions stay relative to it.
         lastTouch_Pos = world_point - Camera.main.transform.position;

        // The distance covered by the mouse
        dist = lastTouch_Pos - firstTouch_Pos;

        // The motion is the distance covered by the mouse + the cursor's original position
        original_pos = dist + m_offset;
       

       
        // Resets lastTouch_Pos; original_pos is still measured from the touch-down point on every
        // drag.
        lastTouch_Pos = firstTouch_Pos;
    }

    public void slowDown()
    {
        if (!GameManager.isRunning) return;

        desired_speed = 0.1f;

        // Multiplies the current value, so two calls without speedUp in between would shrink it
        // twice; speedUp sets it back to 0.01 outright.
        Time.fixedDeltaTime *= 0.2f;

        dark_bg.DOColor(new Color(0, 0, 0, 135f / 255f), 0.4f);
    }


    public void speedUp(bool isFast = false)
    {

        if (!GameManager.isRunning) return;

        desired_speed = 1f;


        Time.fixedDeltaTime = EvnelorUtils.defaultTimescale;

        dark_bg.DOColor(new Color(0, 0, 0, 0), isFast? 0.001f : 0.4f);
    }

    public void setProtector(int no)
    {
        
        Debug.Log("*****************************NO GET PROTECTOR*****************************");
        Debug.Log(no);

        texture = missionManager.getCurrentProtector(no);
        mat = spriteRenderer.material;
        mat.SetTexture("_MainTex", texture);
    }
}

[System.Serializable]
public class Properties {

    public Collider2D collider;
    public float radius;
    public bool isCircle;
    public bool isBox;
    public Sprite sprite;
    public float scale = 1;
}
