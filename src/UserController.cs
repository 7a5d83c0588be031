/*
 * Drives the player character each frame while a game runs unpaused. It plays the animation for
 * the shared GameManager.animstate and moves the CharacterController forward, sideways from tilt
 * and the horizontal axis, and down when airborne outside a jump. Die only switches the state and
 * plays a sound; the die branch of the next Update clears power-up flags and then uses up a
 * revive, ends the run through GamePanel when life is 0, or resets revivecleared. MoveUser places
 * the player at the current map's start marker.
 */
using System.Collections;
using UnityEngine;

public class UserController : MonoBehaviour
{
    public CharacterController ctrol;
    public Animation anim;
    public float speed;
    public float turnspeed;
    public float initspeed;
    public float jumpspeed;
    public float downspeed;
    public float accelerate;
    public GameObject ripple;
    /// <summary>
    /// Start sets this to the most recently started instance so other classes can reach it without
    /// a reference.
    /// </summary>
    public static UserController _this;
    int diehandled = 0;
    bool touched = false;
    void Start()
    {
        _this = this;
        ctrol = GetComponent<CharacterController>();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }

        // Escape still quits, but all movement and the death check are skipped outside a game or
        // while either pause flag is set.
        if (!GameManager.ingame) return;
        if (GameManager.ispaused) return;
        if (GameManager.istrainingpaused) return;


        switch (GameManager.animstate)
        {
            case AnimState.idle:
                anim.CrossFade("Idle");
                break;
            case AnimState.run:
                if (!anim.IsPlaying("Run"))
                {
                    Run();
                    Debug.Log(anim["Run"].time);
                }
                break;
            case AnimState.jump:
                if (!anim.IsPlaying("Jump"))
                {
                    anim.CrossFade("Jump");
                }
                // jumpspeed is reloaded from initspeed only while GameManager.jumpstarted is 0, so
                // each jump starts with one launch speed that Jump then slows.
                if (GameManager.jumpstarted == 0)
                {
                    jumpspeed = initspeed;
                    GameManager.jumpstarted++;
                }
                Jump();
                break;
            case AnimState.cut:
                if (!anim.IsPlaying("Cut1") && !anim.IsPlaying("Cut2"))
                    anim.CrossFade("Cut" + Random.Range(1, 3));
                break;
            case AnimState.die:
                // diehandled makes this block run once per death. Die sets it back to 0 for the next
                // one.
                if (diehandled == 0)
                {
                    anim.CrossFade("Die");
                    diehandled++;

                    //关闭使用道具
                    GameManager.isattractcoin = false;
                    GameManager.attractcoincleared = 0;
                    GameManager.isdoublecoin = false;
                    GameManager.doublecoincleared = 0;
                    GameManager.isinvisibleandspeed = false;
                    GameManager.invisiblecleared = 0;

                    // An active revive is used up here in place of a life, and life is not checked
                    // at all.
                    if (GameManager.isrevive)
                    {
                        GameManager.isrevive = false;
                        GameManager.revivecleared = 0;
                    }
                    else
                    {
                        // Die may already have taken a life before this runs, so 0 here means none
                        // are left and the run ends.
                        if (GameManager.life == 0)
                        {
                            //生命次数用完了
                            GamePanel._this.AfterDie();
                        }
                        else
                        {
                            GameManager.revivecleared = 0;
                        }
                    }
                }
                break;
        }  
        //避免死亡后还能移动的bug
        if (GameManager.animstate != AnimState.idle && GameManager.animstate != AnimState.die)
        { 
            MoveAround();
            MoveForward();
        }


        //速度小于初始速度/2(巡视修复速度的bug)
        if (ctrol.velocity.z < speed / 2 && GameManager.animstate != AnimState.idle && GameManager.animstate != AnimState.die)
        {
            Die();
        }

        // Gravity is left out during a jump because Jump computes its own vertical motion.
        if (!ctrol.isGrounded && GameManager.animstate != AnimState.jump && GameManager.animstate != AnimState.idle && GameManager.animstate != AnimState.die)
        {
            MoveDown();
        }
    }

    void MoveAround()
    {
        // Tilt and keyboard input are applied as two separate moves, and unlike MoveForward
        // neither is scaled by Time.deltaTime.
        ctrol.Move(Vector3.right * turnspeed * -Input.acceleration.y);
        ctrol.Move(Vector3.right * turnspeed * Input.GetAxis("Horizontal"));
    }

    void MoveForward()
    {
        ctrol.Move(Vector3.forward*speed*Time.deltaTime);
    }

    void Die()
    {
        // Die only sets the state. Resetting diehandled lets the die branch of the next Update run
        // its cleanup once.
        GameManager.animstate = AnimState.die;

        //死亡音效
        if(anim.name=="girl1" || anim.name=="girl2")
        {
            GameObject.FindWithTag("girldie").audio.Play();
        }
        else
        { GameObject.FindWithTag("boydie").audio.Play();}

        diehandled = 0;

        // A life is taken only when no revive is active and ispassed is set.
        if (!GameManager.isrevive && GameManager.ispassed)
        {
            GameManager.life--;
        }
    }

    public void Run()
    {
        anim.CrossFade("Run");
        if (anim.name == "girl1" || anim.name == "girl2")
        {
            anim["Run"].speed = 1.5f;
        }
        else
        {
            anim["Run"].speed = 2f;
        }
    }

    void Jump()
    {
        // This is the distance for one frame under constant deceleration, v·dt − ½·a·dt². With
        // jumpspeed 10, accelerate 30 and dt 0.02 it is 0.2 − 0.006 = 0.194 up, and then jumpspeed
        // drops by 0.6. Once jumpspeed turns negative the player falls until grounded, which
        // switches the state back to run.
        ctrol.Move(Vector3.up * (jumpspeed * Time.deltaTime - .5f * accelerate * Mathf.Pow(Time.deltaTime, 2)));

        jumpspeed -= accelerate * Time.deltaTime;

        if(ctrol.isGrounded)
            GameManager.animstate = AnimState.run;
    }

    void MoveDown()
    {
        ctrol.Move(Vector3.down*downspeed*Time.deltaTime);
    }

    /// <summary>
    /// The player is put 3 units above a start marker. muqiao_keng uses leftstart plus 67 in x and
    /// 200 in z, the two water maps use shui/start plus 50 in z, and any other map uses start plus
    /// 115 in z.
    /// </summary>
    public void MoveUser()
    {
        if (LevelMap.curmap.tag == "muqiao_keng")
        {
            Vector3 pos = LevelMap.curmap.transform.FindChild("leftstart").position;
            transform.position = new Vector3(pos.x+67f, pos.y + 3f, pos.z+200f);
        }
        else if (LevelMap.curmap.tag == "shuimian_roof" || LevelMap.curmap.tag == "shuimian_floor")
        {
            Vector3 pos = LevelMap.curmap.transform.FindChild("shui").FindChild("start").position;
            transform.position = new Vector3(pos.x, pos.y + 3f, pos.z + 50f);
        }
        else 
        {
            Vector3 pos = LevelMap.curmap.transform.FindChild("start").position;
            transform.position = new Vector3(pos.x, pos.y + 3f, pos.z + 115f);
        }

        //播run动画会闪下脸，播一点点跑动再停下run动画，看起来就是自然的从奔跑状态开始
        anim.CrossFade("Run");
        StartCoroutine("StopAnim");
    }

    /// <summary>
    /// Stops every animation 0.05 seconds after the Run crossfade in MoveUser, which leaves an
    /// early running pose.
    /// </summary>
    IEnumerator StopAnim()
    {
        yield return new WaitForSeconds(0.05f);
        anim.Stop();
    }
}
