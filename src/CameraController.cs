/*
 * Fits the orthographic camera to the screen and drives its Rigidbody2D upward.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public Rigidbody2D rigid;
    void Start()
    {
        rigid = GetComponent<Rigidbody2D>();
        setCameraOrt();
    }

    void setCameraOrt()
    {

        // With size 7.5 × (height/width) × 0.5, the visible width is always 7.5 units; 1080x1920
        // gives a size of about 6.67.
        float ratioy = (float)Screen.height / Screen.width;
        Camera.main.orthographicSize = 7.5f * ratioy * 0.5f;

    }

    public void Move()
    {
        rigid.velocity = 1.5f * GameManager.speed * Vector3.up;
    }

    public void Stop()
    {
        rigid.velocity = Vector3.zero;
    }

    public void ResetMe()
    {
        transform.position = Vector3.back * 10;
    }
}
