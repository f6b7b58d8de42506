/*
 * Drives a guard's awareness state machine and steers its OldPeopleController by reassigning the
 * controller's target transform. Trigger enter and exit callbacks keep a list of nearby noise
 * actors. Each Update dispatches on m_CurrentState, and most handlers run AwarenessCheck, which
 * weighs each actor's drag against the threshold or against the current target's drag. All later
 * state changes go through UpdateState, which stamps timers, toggles the exclamation marker and
 * fires m_AwarenessChangeCallback. When the controller reports arrival, OnReachedDestination
 * finishes an alert or restores the original state.
 */
namespace OldPeopleAwarenessProgram
{
    using UnityEngine;
    using System.Collections.Generic;
    using System;
    /// <summary>
    /// Awake fetches the OldPeopleController with GetComponent and uses it at once, so this
    /// attribute keeps that component present.
    /// </summary>
    [RequireComponent(typeof(OldPeopleController))]
    public class AwarenessBase : MonoBehaviour
    {
        protected OldPeopleController m_OldPeopleController;

        /// <summary>
        /// Null while idle. SetCurrentTarget sets it and ReachedBasePosition clears it, and
        /// AwarenessCheck measures rival actors against its drag.
        /// </summary>
        public INoiseActor m_CurrentTarget;

        /// <summary>
        /// Created in Awake as a new GameObject. SetCurrentTarget moves it to the target's
        /// position, so the controller walks to a snapshot of where the noise was rather than to
        /// the actor itself.
        /// </summary>
        [SerializeField]
        protected Transform m_TargetTr;

        /// <summary>
        /// Created in Awake at the guard's spawn position, so it marks home. ReturnToTask and
        /// ReachedPatrolPoint send the controller here.
        /// </summary>
        [SerializeField]
        protected Transform m_firstBase;

        [SerializeField]
        protected Transform m_patrolPoint;

        public AwarenessState m_CurrentState;

        /// <summary>
        /// Drag must exceed this value, not merely equal it, for an untargeted actor to start an
        /// alert. ChasingStuff also compares a Moving target's raw NoiseLevel against it.
        /// </summary>
        public float m_AwarenessTreshold = 3.0f;

        /// <summary>
        /// Awake starts the guard in this state, and ReachedBasePosition restores it.
        /// </summary>
        public AwarenessState m_OriginalState = AwarenessState.Dormant;

        public SphereCollider m_AwarenessTrigger;

        public System.Action<AwarenessState> m_AwarenessChangeCallback;
        public System.Action m_TargetChange;

        public GameObject m_Exclamationmark;

        /// <summary>
        /// Holds the actor chosen during the InitiateAlert pause until InitiateAlertStuff commits
        /// to it. UpdateState stamps m_initiateAlertTime, and the pause lasts m_initiationTime
        /// seconds.
        /// </summary>
        private INoiseActor m_initiateTarget;
        private float m_initiateAlertTime = -9999f;
        private float m_initiationTime = 1.5f;

        /// <summary>
        /// Stamped when RecentlyAlerted begins. RecentlyAlertedStuff waits m_loiterTime seconds
        /// after this before returning to task.
        /// </summary>
        protected float m_alertPointReachedTime = -9999f;
        protected float m_loiterTime = 2f;

        /// <summary>
        /// Filled and emptied by the trigger callbacks. The Contains checks keep each actor in the
        /// list at most once.
        /// </summary>
        [SerializeField]
        private List<INoiseActor> m_NoiseActorsInVicinity = new List<INoiseActor>();
        /// <summary>
        /// Public mirror of the list size, refreshed every Update.
        /// </summary>
        public int NoiseActorCount;

        private void Awake()
        {
            m_OldPeopleController = gameObject.GetComponent<OldPeopleController>();

            // Routes the controller's arrival notice into OnReachedDestination, so reaching a
            // target can change state.
            m_OldPeopleController.m_DestinationCallback = OnReachedDestination;

            // Both helper transforms start at the guard's spawn position and take the guard's name
            // as a prefix.
            m_TargetTr = new GameObject().transform;
            m_TargetTr.position = transform.position;

            m_TargetTr.gameObject.name = gameObject.name + "'s awareness target";

            m_OldPeopleController.target = m_TargetTr;

            m_firstBase = new GameObject().transform;
            m_firstBase.position = transform.position;

            m_firstBase.gameObject.name = gameObject.name + "'s first base";

            // A Patrolling start overrides the awareness target set above and heads straight for
            // m_patrolPoint.
            if (m_OriginalState == AwarenessState.Patrolling)
            {
                m_OldPeopleController.target = m_patrolPoint;
            }

            m_CurrentState = m_OriginalState;
        }

        protected virtual void Start()
        {
        }

        public virtual void Update()
        {
            if (m_NoiseActorsInVicinity != null)
            {
                NoiseActorCount = m_NoiseActorsInVicinity.Count;
            }
            else
            {
                NoiseActorCount = 0;
            }

            // Each state runs its handler once per frame. RecentlyAlerted and InitiateAlert wait
            // on timers, Chasing refreshes the target position, and the other states run
            // AwarenessCheck.
            switch (m_CurrentState)
            {
                case AwarenessState.Dormant:
                    DormantStuff();
                    break;

                case AwarenessState.Patrolling:
                    PatrolStuff();
                    break;

                case AwarenessState.Alerted:
                    AlertedStuff();
                    break;

                case AwarenessState.RecentlyAlerted:
                    RecentlyAlertedStuff();
                    break;

                case AwarenessState.Chasing:
                    ChasingStuff();
                    break;

                case AwarenessState.ReturnToTask:
                    ReturningToBaseStuff();
                    break;

                case AwarenessState.InitiateAlert:
                    InitiateAlertStuff();
                    break;
            }
        }

        protected virtual void DormantStuff()
        {
            AwarenessCheck();
        }

        protected virtual void PatrolStuff()
        {
            AwarenessCheck();
        }

        protected virtual void AlertedStuff()
        {
            AwarenessCheck();
        }

        /// <summary>
        /// The guard stands frozen for m_initiationTime seconds, with the marker shown by
        /// UpdateState. Then it hides the marker and commits to the pending target and may move
        /// again, or drops back to Dormant when there is none.
        /// </summary>
        protected virtual void InitiateAlertStuff()
        {
            Debug.Log("Time.time - Init " + (Time.time - m_initiateAlertTime));
            // Example: with m_initiationTime at 1.5, entering InitiateAlert at t=10 keeps the
            // guard frozen until the first frame after t=11.5.
            if (Time.time - m_initiateAlertTime > m_initiationTime)
            {
                m_Exclamationmark.gameObject.SetActive(false);
                if (m_initiateTarget != null)
                {
                    SetCurrentTarget(m_initiateTarget);
                    UpdateState(AwarenessState.Alerted);
                    m_OldPeopleController.canMove = true;
                }
                else
                {
                    UpdateState(AwarenessState.Dormant);
                }
            }
            else
            {
                m_OldPeopleController.canMove = false;
            }
        }

        protected virtual void RecentlyAlertedStuff()
        {
            // Once the loiter ends, the state switches to ReturnToTask. The AwarenessCheck in the
            // same frame can still re-alert the guard before it walks home.
            if (Time.time - m_alertPointReachedTime > m_loiterTime)
            {
                UpdateState(AwarenessState.ReturnToTask);
                AwarenessCheck();
            }
        }

        protected virtual void ChasingStuff()
        {
            // A Moving target whose NoiseLevel falls below the threshold drops the chase back to
            // Alerted, and the target is kept either way.
            if (m_CurrentTarget.GetNoiseActorType == NoiseActorType.Moving && m_CurrentTarget.NoiseLevel < m_AwarenessTreshold)
            {
                UpdateState(AwarenessState.Alerted);
            }

            // Re-snapping m_TargetTr to the target every frame makes the guard follow an actor
            // that moves.
            SetCurrentTarget(m_CurrentTarget);
            AwarenessCheck();
        }

        protected virtual void ReturningToBaseStuff()
        {
            AwarenessCheck();
        }

        private void OnTriggerEnter(Collider col)
        {
            // Only colliders that carry an INoiseActor component are tracked.
            if (col.GetComponent<INoiseActor>() != null)
            {
                INoiseActor actor = col.GetComponent<INoiseActor>();

                if (!m_NoiseActorsInVicinity.Contains(actor))
                {
                    m_NoiseActorsInVicinity.Add(actor);
                }
            }
        }

        private void OnTriggerStay(Collider col)
        {
        }

        private void OnTriggerExit(Collider col)
        {
            if (col.GetComponent<INoiseActor>() != null)
            {
                INoiseActor actor = col.GetComponent<INoiseActor>();

                if (m_NoiseActorsInVicinity.Contains(actor))
                {
                    m_NoiseActorsInVicinity.Remove(actor);
                }
            }
        }

        /// <summary>
        /// Called every frame by most handlers. Without a target, an actor whose drag exceeds
        /// m_AwarenessTreshold is picked. With a target, any other actor that is louder at this
        /// position takes over. A Dormant guard never switches directly: it stores the actor in
        /// m_initiateTarget, enters InitiateAlert and returns at once.
        /// </summary>
        protected virtual void AwarenessCheck()
        {
            // With nothing nearby, Alerted or Chasing becomes RecentlyAlerted and the check stops.
            // Other states fall through to an empty loop.
            if (m_NoiseActorsInVicinity == null || m_NoiseActorsInVicinity.Count == 0)
            {
                if (m_CurrentState == AwarenessState.Alerted || m_CurrentState == AwarenessState.Chasing)
                {
                    UpdateState(AwarenessState.RecentlyAlerted);

                    return;
                }
            }

            for (int i = 0; i < m_NoiseActorsInVicinity.Count; i++)
            {
                // Once the loop sets a target, later actors take the else branch and are compared
                // with that target instead of with the threshold.
                if (m_CurrentTarget == null)
                {
                    float drag = m_NoiseActorsInVicinity[i].GetAwarenessDrag(transform.position);

                    if (drag > m_AwarenessTreshold)
                    {
                        if (m_CurrentState == AwarenessState.Dormant)
                        {
                            m_initiateTarget = m_NoiseActorsInVicinity[i];
                            UpdateState(AwarenessState.InitiateAlert);

                            return;
                        }
                        else if (m_CurrentState != AwarenessState.Alerted && m_CurrentState != AwarenessState.InitiateAlert)
                        {
                            // In the other states the target is taken and Alerted is set at once,
                            // with no pause.
                            SetCurrentTarget(m_NoiseActorsInVicinity[i]);
                            UpdateState(AwarenessState.Alerted);
                        }
                    }
                }
                else if (m_NoiseActorsInVicinity[i] != m_CurrentTarget && m_NoiseActorsInVicinity[i].GetAwarenessDrag(transform.position) > m_CurrentTarget.GetAwarenessDrag(transform.position))
                {
                    if (m_CurrentState == AwarenessState.Dormant)
                    {
                        m_initiateTarget = m_NoiseActorsInVicinity[i];
                        UpdateState(AwarenessState.InitiateAlert);

                        return;
                    }

                    // A rival only needs more drag than the current target, not more than the
                    // threshold, to replace it.
                    SetCurrentTarget(m_NoiseActorsInVicinity[i]);

                    if (m_CurrentState != AwarenessState.Alerted && m_CurrentState != AwarenessState.InitiateAlert)
                    {
                        UpdateState(AwarenessState.Alerted);
                    }
                }
            }

            // Escalating to Chasing needs drag above 6, twice the default threshold. Example:
            // level 10 and carry 10 at 3 units away give (1 - 0.3) * 10 = 7, so the guard chases.
            if (m_CurrentState == AwarenessState.Alerted && m_CurrentTarget != null && m_CurrentTarget.GetNoiseActorType == NoiseActorType.Moving && m_CurrentTarget.GetAwarenessDrag(transform.position) > 6.0f)
            {
                UpdateState(AwarenessState.Chasing);
            }
        }

        /// <summary>
        /// Apart from Awake, this is the only place that writes m_CurrentState. The callback fires
        /// on every call, even when the state does not change.
        /// </summary>
        private void UpdateState(AwarenessState state)
        {
            m_CurrentState = state;

            switch (state)
            {
                case AwarenessState.Dormant:
                    //Idle
                    break;

                case AwarenessState.Patrolling:
                    //walk around
                    break;

                case AwarenessState.Chasing:
                    break;

                case AwarenessState.Alerted:
                    break;

                case AwarenessState.RecentlyAlerted:
                    // Stamps the start of the loiter that RecentlyAlertedStuff measures.
                    m_alertPointReachedTime = Time.time;
                    break;

                case AwarenessState.ReturnToTask:
                    // Points the controller home. Arrival then runs ReachedBasePosition through
                    // OnReachedDestination.
                    m_OldPeopleController.target = m_firstBase;
                    break;

                case AwarenessState.InitiateAlert:
                    m_initiateAlertTime = Time.time;
                    // InitiateAlertStuff hides the marker again once the pause ends.
                    m_Exclamationmark.gameObject.SetActive(true);
                    break;
            }
            if (m_AwarenessChangeCallback != null)
                m_AwarenessChangeCallback(state);
        }

        /// <summary>
        /// RecentlyAlerted and InitiateAlert have no case here, so arrivals in those states are
        /// ignored.
        /// </summary>
        protected virtual void OnReachedDestination()
        {
            switch (m_CurrentState)
            {
                case AwarenessState.Dormant:
                    ReachedBasePosition();
                    break;

                case AwarenessState.Patrolling:
                    ReachedPatrolPoint();
                    break;

                case AwarenessState.Alerted:
                    ReachedAlertPoint();
                    break;

                case AwarenessState.Chasing:
                    ReachedChaseTarget();
                    break;

                case AwarenessState.ReturnToTask:
                    ReachedBasePosition();
                    break;
            }
        }

        protected virtual void ReachedBasePosition()
        {
            // Clearing the target makes the next AwarenessCheck fall back to threshold tests.
            m_CurrentTarget = null;

            // A guard that is already in its original state skips UpdateState, so no callback
            // fires.
            if (m_CurrentState != m_OriginalState)
            {
                UpdateState(m_OriginalState);
                Debug.Log("ReachedBasePosition");
            }
        }

        protected virtual void ReachedPatrolPoint()
        {
            // Within 3 units of the first base the guard heads to m_patrolPoint; anywhere else it
            // heads back to the first base.
            float distanceToBase = (transform.position - m_firstBase.position).magnitude;

            if (distanceToBase < 3f)
            {
                m_OldPeopleController.target = m_patrolPoint;
            }
            else
            {
                m_OldPeopleController.target = m_firstBase;
            }
        }

        protected virtual void ReachedChaseTarget()
        {
            Debug.Log("ReachedChaseTarget");
        }

        protected virtual void ReachedAlertPoint()
        {
            // When this is reached from OnReachedDestination the state is Alerted, so it starts a
            // fresh loiter timer.
            if (m_CurrentState != AwarenessState.RecentlyAlerted)
            {
                UpdateState(AwarenessState.RecentlyAlerted);
                Debug.Log("OnReachedAlertPoint");
            }
        }

        /// <summary>
        /// Fires m_TargetChange only when the actor differs. It always re-snaps m_TargetTr and
        /// re-aims the controller at it, which also replaces a home or patrol destination.
        /// </summary>
        private void SetCurrentTarget(INoiseActor noiseActor)
        {
            if (noiseActor != m_CurrentTarget && m_TargetChange != null)
            {
                m_TargetChange();
            }

            m_CurrentTarget = noiseActor;
            m_TargetTr.position = m_CurrentTarget.ActorPosition;
            m_OldPeopleController.target = m_TargetTr;
        }
    }
}
