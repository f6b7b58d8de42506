/*
 * Player character that moves by writing its transform directly from axis input and turns toward
 * the direction of movement. A Moving or Idle state drives the animator bools and the footstep
 * sounds. The player also acts as a noise source for guards. Its drag is nonzero only on frames
 * when Move actually displaced it, so a player standing still cannot be heard.
 */
using UnityEngine;
using System;
using OldPeopleAwarenessProgram;

public class PlayerController : MonoBehaviour, INoiseActor
{
    public float m_footstepInterval = 0.2f;

    // Public settings.
    public float m_footstepLength;

    /// <summary>
    /// Time of the last footstep sound. Animate plays the next one only after m_footstepInterval
    /// seconds.
    /// </summary>
    private float m_lastFootstep;

    // Private states.
    private Animator anim;
    private PlayerState m_state;
    private Transform player;
    private CapsuleCollider playerCollider;
    private Rigidbody rb;

    /// <summary>
    /// Distance covered in the last Move call. GetAwarenessDrag treats 0 as silence.
    /// </summary>
    public float m_magnitudeLastFrame = 0f;

    public LayerMask m_interactLayer;

    public float moveSpeed;
    public float rotSpeed;

    public float m_NoiseLevel = 5f;
    public float m_CarryDistance = 10f;
    public NoiseActorType m_NoiseActorType = NoiseActorType.Moving;
    /// <summary>
    /// Name of the PlayerState whose animator bool was last switched on.
    /// </summary>
    private string m_currentState;

    public enum PlayerState
    {
        None,
        Idle,
        Moving,
        Dead
    }

    private void Awake()
    {
        rb = GetComponent<Rigidbody>();
        playerCollider = GetComponent<CapsuleCollider>();
        anim = GetComponentInChildren<Animator>();

        player = transform;
        m_state = PlayerState.Idle;
    }

    public bool m_IsActive;

    public bool IsActive
    {
        get
        {
            return m_IsActive;
        }
        set
        {
            m_IsActive = value;
        }
    }

    public float NoiseLevel
    {
        get
        {
            return m_NoiseLevel;
        }
        set
        {
            m_NoiseLevel = value;
        }
    }

    public float CarryDistance
    {
        get
        {
            return m_CarryDistance;
        }
        set
        {
            m_CarryDistance = value;
        }
    }

    public NoiseActorType GetNoiseActorType
    {
        get
        {
            return m_NoiseActorType;
        }
    }

    public Vector3 ActorPosition
    {
        get
        {
            return transform.position;
        }
    }

    /// <summary>
    /// A standing player returns 0 because m_magnitudeLastFrame is 0. Example: 2 units away, carry
    /// 10, level 5 gives 4, above the default threshold of 3; from 10 units on it gives 0.
    /// </summary>
    public float GetAwarenessDrag(Vector3 position)
    {
        if (!this.IsActive || m_magnitudeLastFrame == 0f)
        {
            return 0f;
        }

        float dist = (this.ActorPosition - position).magnitude;

        return Math.Max(0f, 1f - dist / this.CarryDistance) * this.NoiseLevel;
    }

    private void Update()
    {
        // In the Dead and None states, input, movement and animation all stop updating.
        if (m_state == PlayerState.Dead || m_state == PlayerState.None)
        {
            return;
        }

        // Translate axis to movement
        Vector3 movementInput = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
        // Normalizing gives diagonal input the same speed as straight input, so the player moves
        // at moveSpeed units per second.
        movementInput.Normalize();
        movementInput *= moveSpeed;

        if (Input.GetKeyDown(KeyCode.I))
        {
            AudioManager.PlaySoundWithCallback("SFX/Doors/Steel", gameObject);
        }

        this.Move(movementInput);
        this.Rotate(movementInput);
        this.Animate();

        // Clearing the physics velocity each frame means only the direct position writes move the
        // body.
        rb.velocity = Vector3.zero;
    }

    private void Move(Vector3 input)
    {
        // Example: moveSpeed 4 at 60 fps moves about 0.067 units this frame, and that magnitude is
        // what GetAwarenessDrag checks.
        input *= Time.deltaTime;
        m_magnitudeLastFrame = input.magnitude;
        player.position += input;

        if (input != Vector3.zero)
        {
            m_state = PlayerState.Moving;
        }
        else
        {
            m_state = PlayerState.Idle;
        }
    }

    private void Rotate(Vector3 input)
    {
        if (input == Vector3.zero)
        {
            return;
        }

        Quaternion rot = player.rotation;
        Quaternion toTarget = Quaternion.LookRotation(input);

        // An exact match skips the slerp, which would leave the rotation unchanged anyway.
        if (toTarget.Equals(rot))
        {
            Debug.Log("ToTarget == rot");
            return;
        }

        // Slerping by rotSpeed * deltaTime eases the player toward the input direction. Zeroing x
        // and z keeps the player upright, turning only about the vertical axis.
        rot = Quaternion.Slerp(rot, toTarget, rotSpeed * Time.deltaTime);
        Vector3 euler = rot.eulerAngles;
        euler.z = 0;
        euler.x = 0;
        rot = Quaternion.Euler(euler);

        player.rotation = rot;
    }

    public void Animate()
    {
        string t = m_state.ToString();

        // Runs only when the state changes: it switches the new state's bool on and the previous
        // state's bool off.
        if (m_currentState != t)
        {
            anim.SetBool(t, true);
            anim.SetBool(m_currentState, false);
            m_currentState = t;
        }

        // Footsteps play only while Moving, at most one per m_footstepInterval seconds.
        if (m_state == PlayerState.Moving && Time.time - m_lastFootstep > m_footstepInterval)
        {
            AudioManager.PlaySound("SFX/Footsteps/Sneakers", gameObject);
            m_lastFootstep = Time.time;
        }
    }

    public void OnSpotted()
    {
    }

    public void OnCollisionEnter(Collision collision)
    {
    }

    /// <summary>
    /// Places the player one collider radius back from the contact point, along the line from its
    /// centre, so the capsule's edge rests on that point.
    /// </summary>
    public void CalculateReposition(Vector3 collisionPoint)
    {
        Vector3 dir = collisionPoint - transform.position;
        dir.Normalize();

        player.position = collisionPoint - (dir * playerCollider.radius);
    }
}
