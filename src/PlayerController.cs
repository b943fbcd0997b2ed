/*
 * Handles the player balloon's collisions and visibility. Start applies the saved protector and
 * starts the wavy sprite after two frames. Touching an Enemy-tagged object while the game runs
 * ends the run or costs a life, depending on the mode. SetActive shows or hides the balloon
 * together with its collider and the pop animation.
 */
using System.Collections;
using UnityEngine;

using DG.Tweening;
using TMPro;

public class PlayerController : MonoBehaviour
{
    public const string TAG_ENEMY = "Enemy";
    
    public Animator pop_anim;
    public WavySprite wavySprite;

    private int isAnimStarted = 0;
    public CircleCollider2D coll;
    public GameObject motionTrigger;

    void Start()
    {
        ProtectorSelectionPanel.setActive(false);
        StartCoroutine(spriteAnim());
    }

    IEnumerator spriteAnim()
    {

        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        wavySprite.Animate();


    }


    void OnCollisionEnter2D(Collision2D collision)
    {
       
        if (collision.gameObject.tag == TAG_ENEMY && GameManager.isRunning)
        {
            // Cleared before branching, so later contacts in the same run are ignored.
            GameManager.isRunning = false;
            if (GameManager.instance.mode == GameManager.Mode.Normal)
            {
                GameManager.instance.GameOver();
            } else if (GameManager.instance.mode == GameManager.Mode.Challenge)
            {
                loseLife();
            }else if (GameManager.instance.mode == GameManager.Mode.NewYear)
            {
                newYearLoseLife();
            }

            else
            {
                // Any other mode ends the game.
                GameManager.instance.GameOver();
            }

           

        }

}

    void loseLife()
    {
        SetActive(false);
        ChallengeManager.loseLife();


    }
    void newYearLoseLife()
    {
        SetActive(false);
        ChallengeManager.loseLifeNewYear();
    }

    public void onGameOver()
    {
        SetActive(false);
        
    }

    public void SetActive(bool isActive)
    {

        coll.enabled = isActive;
        
        GetComponent<MeshRenderer>().enabled = isActive;

        // The pop animation is shown exactly when the balloon is hidden.
        pop_anim.gameObject.SetActive(!isActive);
        // Coroutines cannot start on an inactive GameObject, so the protector and the wave
        // animation are restored only while it is active.
        if (isActive && gameObject.activeSelf)
        {

            ProtectorSelectionPanel.setActive(true);
            StartCoroutine(spriteAnim());
        }
    }
}
