/*
 * Moves the player through CharacterController2D. Update samples input into fields, and
 * FixedUpdate passes them to the controller, so the two steps share horizontalMove, jump and
 * crouch. Only the warrior can crouch and dash, and only the knight can block. Blocking sets
 * runSpeed to zero, and TakeDamage in HeroStats reads isPlayerBlocking. A dash runs as a coroutine
 * that takes over the Rigidbody2D velocity and makes both update loops return early until it ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{

    public WeatherAndCharacterSelectionMenu characterSelectionScript;
    public CharacterController2D controller;
    public Animator animator;
    public Rigidbody2D rb;
    public float runSpeed = 40f;

    float horizontalMove = 0f;
    /// <summary>
    /// The jump request stays set until the next FixedUpdate uses it, so a press that lands between
    /// physics steps is not lost.
    /// </summary>
    bool jump = false;
    bool crouch = false;

    bool canDash = true;
    bool isDashing;
    float dashingPower = 12f;
    float dashingTime = 0.2f;
    /// <summary>
    /// A dash lasts 0.2 s at 12 units per second, and a new one can start 1 s after it ends, so
    /// dashes begin at most every 1.2 s.
    /// </summary>
    float dashingCooldown = 1f;

    /// <summary>
    /// This field is public so that HeroStats can read it and also clear it after it absorbs a hit.
    /// </summary>
    public bool isPlayerBlocking = false;

    // Update is called once per frame
    void Update()
    {
        // Input is ignored during a dash so that the dash velocity is not overwritten.
        if (isDashing)
        {
            return;
        }

        // The raw axis is -1, 0 or 1, so with runSpeed 40 this gives -40, 0 or 40, and 0 while the
        // knight is blocking.
        horizontalMove = Input.GetAxisRaw("Horizontal") * runSpeed;
        animator.SetFloat("Speed", Mathf.Abs(horizontalMove));

        if (Input.GetButtonDown("Jump"))
        {
            jump = true;
            animator.SetBool("IsJumping", true);
        }

        if (characterSelectionScript.isWarriorSelected)
        {
            if (Input.GetButtonDown("Crouch"))
            {
                crouch = true;
            }
            else if (Input.GetButtonUp("Crouch"))
            {
                crouch = false;
            }


            // A dash only starts if the cooldown has finished, because canDash stays false until
            // the coroutine's last step.
            if (Input.GetButtonDown("Dash") && canDash == true)
            {
                StartCoroutine(Dash());
            }
        }

        if (characterSelectionScript.isKnightSelected)
        {
            if (Input.GetButtonDown("Attack2"))
            {
                animator.SetBool("IsBlocking", true);
                // Setting the speed to zero stops the knight in place while the block is held.
                runSpeed = 0;
                isPlayerBlocking = true;
            }
            else if (Input.GetButtonUp("Attack2"))
            {
                isPlayerBlocking = false;
                animator.SetBool("IsBlocking", false);
                // Releasing the block restores 40 itself, not whatever runSpeed held before.
                runSpeed = 40;
            }
        }
    }

    public void onLanding()
    {
        animator.SetBool("IsJumping", false);
    }

    public void onCrouching(bool isCrouching)
    {
        animator.SetBool("IsCrouching", isCrouching);
    }


    void FixedUpdate()
    {
        if (isDashing)
        {
            return;
        }

        // The controller receives distance per physics step: with a 0.02 s step, a speed of 40
        // becomes 0.8.
        controller.Move(horizontalMove * Time.fixedDeltaTime, crouch, jump);
        jump = false;
    }


    /// <summary>
    /// Gravity is removed for the dash so that the motion stays horizontal. The sign of
    /// localScale.x sets the direction, so a scale of -1 gives a velocity of -12. Gravity is
    /// restored before the cooldown wait begins.
    /// </summary>
    private IEnumerator Dash()
    {
        canDash = false;
        isDashing = true;
        float originalGravity = rb.gravityScale;
        rb.gravityScale = 0f;
        rb.velocity = new Vector2(transform.localScale.x * dashingPower, 0f);
        animator.SetBool("Dash", true);
        yield return new WaitForSeconds(dashingTime);
        animator.SetBool("Dash", false);
        rb.gravityScale = originalGravity;
        isDashing = false;
        yield return new WaitForSeconds(dashingCooldown);
        canDash = true;
    }
}
