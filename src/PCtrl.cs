/*
 * Drives the player with the arrow keys: each press plays the attack state, launches the body
 * sideways at 35 and mirrors the sprite toward that side. Once the attack state has played
 * through, Update switches to the p_bai_hx state. Pause freezes the animator and stores the
 * velocity; resume restores it.
 */
using UnityEngine;

public class PCtrl : MonoBehaviour, IPlayController
{
    public Animator animator;
    private Rigidbody2D rigid;
    float localScaleX;
    Vector3 orginLocalScale;
    // Use this for initialization
    void Start()
    {
        rigid = gameObject.GetComponent<Rigidbody2D>();
        // The starting scale is kept, so right uses its sign and left negates it, whatever the
        // sprite's initial facing.
        localScaleX = transform.localScale.x;
        orginLocalScale = transform.localScale;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            LeftAttack();
        }
        else if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            RightAttack();
        }
        AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(0);
        // normalizedTime above 1 means at least one full pass of the attack state has finished.
        if (info.IsName("p_bai_attack 1") && info.normalizedTime > 1)
        {
            animator.Play("p_bai_hx");
        }
    }
    void LeftAttack() {
        animator.CrossFade("p_bai_attack 1",0.1f);
        rigid.velocity = new Vector2(-35, 0);
        orginLocalScale.x = localScaleX * -1;
        transform.localScale = orginLocalScale;
    }
    void RightAttack() {
        animator.CrossFade("p_bai_attack 1", 0.1f);
        rigid.velocity = new Vector2(35, 0);
        orginLocalScale.x = localScaleX;
        transform.localScale = orginLocalScale;
    }
    Vector2 pauseVelocity;
    public void Game_Pause() {
        animator.speed = 0;
        pauseVelocity = rigid.velocity;
        rigid.velocity = new Vector2(0, 0);
    }
    public void Game_Resume() {
        animator.speed = 1;
        rigid.velocity = pauseVelocity;
    }
}
