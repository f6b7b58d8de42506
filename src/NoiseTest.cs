/*
 * A test noise source whose values are set in the Inspector or through its properties. Awareness
 * components pass their own position to GetAwarenessDrag to read how loud it is at that point, and
 * the loudness fades linearly to 0 at CarryDistance.
 */
using UnityEngine;
using OldPeopleAwarenessProgram;

public class NoiseTest : MonoBehaviour, INoiseActor
{
    /// <summary>
    /// While this is false, GetAwarenessDrag returns 0, even when the actor is inside a guard's
    /// trigger.
    /// </summary>
    public bool m_Active;

    public float m_noiseLevel;
    public float m_carryDistance;
    public NoiseActorType m_NoiseType;

    public bool IsActive
    {
        get
        {
            return m_Active;
        }
        set
        {
            m_Active = value;
        }
    }

    public float NoiseLevel
    {
        get
        {
            return m_noiseLevel;
        }
        set
        {
            m_noiseLevel = value;
        }
    }

    public float CarryDistance
    {
        get
        {
            return m_carryDistance;
        }
        set
        {
            m_carryDistance = value;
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
    /// An inactive actor always returns 0. Example: 5 units away, carry 10, level 4 gives (1 - 5 /
    /// 10) * 4 = 2.
    /// </summary>
    public float GetAwarenessDrag(Vector3 position)
    {
        if (!this.IsActive)
        {
            return 0f;
        }

        float dist = (this.ActorPosition - position).magnitude;

        // A CarryDistance of 0 yields 0, or NaN at zero distance.
        return System.Math.Max(0f, 1f - dist / this.CarryDistance) * this.NoiseLevel;
    }

    /// <summary>
    /// AwarenessBase reads this type. A Moving actor lets an Alerted guard escalate to Chasing.
    /// </summary>
    public NoiseActorType GetNoiseActorType
    {
        get
        {
            return m_NoiseType;
        }
    }
}
