/*
 * Moves one of two obstacles across the screen and hands turns between them. Each frame, the
 * obstacle whose type matches GameScene.currentObstalce2Move is shifted by PlayerControl.speed.
 * Once it passes x = -11, it wraps to 11 and sets speed to zero. Half a second later, it picks the
 * next obstacle at random and restores the speed. Touching the player stops obstacles, flags death
 * and may play a sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Obstacle : MonoBehaviour {

    private bool canMove; 
    private int obsType;
    private bool isSoundMuted;

    // Use this for initialization
    void Start () {
        canMove = true;
        if(gameObject.name == "obs-down"){
            obsType = 1;
        }else{
            obsType = 2;
        }

        if(PlayerPrefs.GetInt("IsSoundMuted") == 1){
            isSoundMuted = true;
        }else{
            isSoundMuted = false;
        }
    }
	
	// Update is called once per frame
	void Update () {
        if(GameScene.canMoveObs && obsType == GameScene.currentObstalce2Move){
            // Speed is negative, so x decreases: at -5 and 60 fps it moves about 0.083 units per
            // frame.
            transform.Translate(Vector3.right * PlayerControl.speed * Time.deltaTime);
        }
        

        if(transform.position.x < -11f){
            transform.position = new Vector2(11f, transform.position.y);             
            stop();
            StartCoroutine(nextRound());   
        }
    }

    public void move()
    {
        canMove = true;
        Debug.Log("CanMove= "+canMove);
    }

    public void stop()
    {
        PlayerControl.speed = 0f;
    }

    IEnumerator nextRound()
    {
        yield return new WaitForSeconds(.5f);
        // Integer Range excludes the upper bound, so the result is 1 or 2 with equal odds.
        int randomNumber = Random.Range(1, 3);

        if(randomNumber <= 1){
            GameScene.currentObstalce2Move = 1;
        }else{
            GameScene.currentObstalce2Move = 2;
        }          

        PlayerControl.speed = -5f;
    }
	void OnCollisionEnter2D(Collision2D c){
		if (c.gameObject.tag == "Player"){
            if(!isSoundMuted){
                GameScene.deadSource.Play();                
            }

            canMove = false;
            GameScene.canMoveObs = false;
            GameScene.playerDead = true;
			GameScene.overTextValue = "Game Over!";
		}
	}
}
