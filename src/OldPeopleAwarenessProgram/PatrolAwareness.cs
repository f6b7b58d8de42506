/*
 * Makes a guard shuttle between its first base and m_secondBase instead of m_patrolPoint. All
 * awareness behaviour comes from AwarenessBase.
 */
using UnityEngine;

namespace OldPeopleAwarenessProgram
{
    public class PatrolAwareness : AwarenessBase
    {
        public Transform m_secondBase;

        public override void Update()
        {
            base.Update();
        }

        protected override void ReachedPatrolPoint()
        {
            float distanceToBase = (transform.position - m_firstBase.position).magnitude;

            // Within 3 units of home, the guard heads to the second base.
            if (distanceToBase < 3f)
            {
                m_OldPeopleController.target = m_secondBase;
            }
            else
            {
                m_OldPeopleController.target = m_firstBase;
            }
        }
    }
}
