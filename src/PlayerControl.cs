using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerControl : MonoBehaviour
{
    public float jumpForce = 450f;
    private Transform groundCheck;
    public static bool grounded;

    private bool leftTap;
    private bool rightTap;

    public static bool jump;
    public static bool slide;
    public bool sliding;


    private Animator anim;
    public static float speed = -5f;

    private bool isSoundMuted;

    void Start()
    {
        grounded = true;
        groundCheck = transform.Find("groundCheck");
        anim = GetComponent<Animator>();

        leftTap = false;
        rightTap = false;
        jump = false;
        slide = false;
        sliding = false;

        if(PlayerPrefs.GetInt("IsSoundMuted") == 1){
            isSoundMuted = true;
        }else{
            isSoundMuted = false;
        }
    }

    void Update()
    {
        grounded = Physics2D.Linecast(transform.position, groundCheck.position, 1 << LayerMask.NameToLayer("Ground"));
        if(GameScene.playerDead){
            if(!anim.GetCurrentAnimatorStateInfo(0).IsName("Dead")){
                anim.SetTrigger("Dead");
            }
        }
    }

    private void FixedUpdate()
    {
        if(jump && !sliding){
            anim.SetTrigger("Jump");

            if(!isSoundMuted){
                GameScene.jumpSource.Play();                
            }

            GetComponent<Rigidbody2D>().AddForce(new Vector2(0, jumpForce));
            jump = false;
        }

        if(slide && !sliding){
            GameScene.obsUpCollider.enabled = false;
            anim.SetTrigger("Slide");
            sliding = true;
            StartCoroutine(stopSliding());

            if(!isSoundMuted){
                GameScene.slideSource.Play();                
            }

            slide = false;
        }
    }

    IEnumerator stopSliding()
    {
        yield return new WaitForSeconds(1.5f);
        GameScene.obsUpCollider.enabled = true;
        sliding = false;
    }

    
}
