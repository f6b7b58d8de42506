using UnityEngine;

namespace OldPeopleAwarenessProgram
{
    /// <summary>
    /// The mover that AwarenessBase steers: walks toward target while canMove, and calls
    /// m_DestinationCallback on every frame in which it stands within stoppingDistance of target.
    /// </summary>
    public class OldPeopleController : MonoBehaviour
    {
        public Transform target;
        public bool canMove = true;
        public System.Action m_DestinationCallback;

        public float speed = 2f;
        public float stoppingDistance = 0.5f;

        private void Update()
        {
            if (target == null)
            {
                return;
            }

            Vector3 toTarget = target.position - transform.position;

            if (canMove)
            {
                // Never steps past the target.
                float step = System.Math.Min(speed * Time.deltaTime, toTarget.magnitude);
                transform.position += toTarget.normalized * step;
            }

            if ((target.position - transform.position).magnitude <= stoppingDistance && m_DestinationCallback != null)
            {
                m_DestinationCallback();
            }
        }
    }
}
