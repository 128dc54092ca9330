/*
 * Moves a Rigidbody player along world X. Update raycasts for ground, keeps isGrounded true for
 * coyoteTime after leaving it, reads input while controls are enabled and sets drag; FixedUpdate
 * turns the stored input into force and rolls the child Player transform. Input reports Idle or
 * Moving to PlayerManager, which toggles controls through Enable and Disable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    private PlayerManager playerManager;

    [Header("Movement")]
    public float moveSpeed;
    public float airSpeed;
    public float groundDrag;
    public float jumpForce;
    public float jumpCooldown;
    private bool readyToJump;
    public float coyoteTime = 0.1f;

    [Header("Ground Collision")]
    public LayerMask groundLayer;
    [HideInInspector]
    public bool isGrounded;
    [HideInInspector]
    public bool isTrueGrounded;

    private float horizontalInput;
    private float verticalInput;
    private bool controlsEnabled;

    private Vector3 moveDirection;
    private Rigidbody rb;
    private float rotationMultiplier = 1f;

    private Transform playerHolder;
    private Transform player;
    private float direction;

    private void Start()
    {
        // need to set up player transforms this way due to rotating pivot stuff (for animations)
        playerHolder = transform;
        player = transform.Find("PlayerPivot/Player");

        playerManager = GetComponent<PlayerManager>();

        readyToJump = true;

        rb = GetComponent<Rigidbody>();
        // Stops physics from rotating the holder; the visible roll is applied to the child Player
        // instead.
        rb.freezeRotation = true;
    }

    private void Update()
    {
        // Casts 0.7 units down from the child Player's position, against groundLayer only.
        isTrueGrounded = Physics.Raycast(player.position, Vector3.down, 0.7f, groundLayer);
          
        if (isTrueGrounded)
        {
            isGrounded = true;
        } else
        {
            // Starts a new timer on every airborne frame; a timer left over from before landing
            // may clear isGrounded, but the next grounded frame sets it again.
            StartCoroutine(SetGroundedWithDelay());
        }

        if (controlsEnabled)
        {
            GetInput();
        }

        LimitSpeed();

        if (isGrounded)
        {
            rb.drag = groundDrag;
        }
        else
        {
            rb.drag = 0;
        }
    }

    private void FixedUpdate()
    {
        MovePlayer();
        RotatePlayer();
    }

    private void GetInput()
    {
        horizontalInput = Input.GetAxisRaw("Horizontal");
        verticalInput = Input.GetAxisRaw("Vertical"); //just for accessibility stuff

        bool jump = Input.GetKey(KeyCode.W);

        bool move = (Mathf.Abs(horizontalInput) > 0.1f || Mathf.Abs(verticalInput) > 0.1f || jump);

        if (move)
        {
            playerManager.TransitionToState(PlayerManager.PlayerState.Moving);
        } else if (!move)
        {
            if (rb.velocity.magnitude < 0.1f)
            {
                playerManager.TransitionToState(PlayerManager.PlayerState.Idle);
            }
        }

        // Because isGrounded lags behind isTrueGrounded by coyoteTime, a jump still works briefly
        // after leaving a ledge; holding W jumps again each time the cooldown ends while grounded.
        if (jump && readyToJump && isGrounded)
        {
            readyToJump = false;
            Jump();

            Invoke(nameof(ResetJump), jumpCooldown);
        }
    }

    private void MovePlayer()
    {
        moveDirection = new Vector3(horizontalInput, 0, verticalInput).normalized;
        // Normalising before dropping z turns diagonal input (1, 0, 1) into (0.71, 0, 0) here, and
        // the later normalized call restores it to full strength, (1, 0, 0).
        moveDirection.z = 0;

        if (isGrounded)
        {
            rb.AddForce(moveDirection.normalized * moveSpeed * 10f, ForceMode.Force);
        } else if (!isGrounded)
        {
            rb.AddForce(moveDirection.normalized * moveSpeed * 10f * airSpeed, ForceMode.Force);
        }
    }
    private void RotatePlayer()
    {
        float speed = rb.velocity.magnitude;

        if (Input.GetKey(KeyCode.D))
        {
            direction = -1;
        }
        else if (Input.GetKey(KeyCode.A))
        {
            direction = 1;
        }
        else
        {
            direction = Mathf.Lerp(direction, 0f, Time.deltaTime * 5f);
        }


        // speed / 0.5 gives radians per second, converted to degrees; for example, speed 2 gives 4
        // rad/s, about 229 degrees per second.
        float rotationAngle = (direction * speed / 0.5f) * Mathf.Rad2Deg;

        player.Rotate(Vector3.forward, rotationAngle * rotationMultiplier * Time.deltaTime);
    }

    private void LimitSpeed()
    {
        // Only X is capped; for example, with moveSpeed 7, an x velocity of -9 becomes -7 and y is
        // kept.
        Vector3 flatVel = new Vector3(rb.velocity.x, 0, 0);

        if (flatVel.magnitude > moveSpeed)
        {
            Vector3 limitedVel = flatVel.normalized * moveSpeed;
            rb.velocity = new Vector3(limitedVel.x, rb.velocity.y, 0);
        }
    }

    private void Jump()
    {
        // Clearing vertical velocity first makes each jump the same height whether the body was
        // rising or falling.
        rb.velocity = new Vector3(rb.velocity.x, 0, 0);

        rb.AddForce(transform.up * jumpForce, ForceMode.Impulse);
    }

    private void ResetJump()
    {
        readyToJump = true;
    }

    private IEnumerator SetGroundedWithDelay()
    {
        yield return new WaitForSeconds(coyoteTime);

        isGrounded = false;
    }

    public void Enable()
    {
        controlsEnabled = true;
    }

    public void Disable()
    {
        controlsEnabled = false;
        horizontalInput = 0;
        verticalInput = 0;
    }
}
