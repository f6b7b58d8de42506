using UnityEngine;

namespace OldPeopleAwarenessProgram
{
    /// <summary>
    /// The mover that AwarenessBase steers: while canMove it walks toward target, and on every
    /// frame in which it stands within stoppingDistance of target it stays and calls
    /// m_DestinationCallback.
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

            if (toTarget.magnitude <= stoppingDistance)
            {
                if (m_DestinationCallback != null)
                {
                    m_DestinationCallback();
                }
            }
            else if (canMove)
            {
                // Never steps past the target.
                float step = System.Math.Min(speed * Time.deltaTime, toTarget.magnitude);
                transform.position += toTarget.normalized * step;
            }
        }
    }
}
