// Stand-in for the Unity engine's NavMeshAgent and NavMesh: agents walk straight to their destination; every point is on the mesh.
namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
    }

    public struct NavMeshTriangulation
    {
        public Vector3[] vertices;
        public int[] indices;
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = sourcePosition };
            return true;
        }
        public static NavMeshTriangulation CalculateTriangulation() { return new NavMeshTriangulation { vertices = new Vector3[0], indices = new int[0] }; }
    }

    public class NavMeshAgent : Behaviour
    {
        bool m_HasPath;
        Vector3 m_Destination;

        public float speed { get; set; } = 3.5f;
        public float acceleration { get; set; } = 8f;
        public float stoppingDistance { get; set; }
        public bool isStopped { get; set; }
        public bool pathPending { get { return false; } }
        public Vector3 velocity { get; set; }
        public Vector3 destination { get { return m_Destination; } set { SetDestination(value); } }
        public float remainingDistance { get { return m_HasPath ? Vector3.Distance(transform.position, m_Destination) : 0f; } }
        public Vector3 desiredVelocity
        {
            get { return m_HasPath && !isStopped && remainingDistance > stoppingDistance ? (m_Destination - transform.position).normalized * speed : Vector3.zero; }
        }

        public bool SetDestination(Vector3 target)
        {
            m_Destination = target;
            m_HasPath = true;
            return true;
        }

        internal override void EngineTick()
        {
            velocity = Vector3.zero;
            if (desiredVelocity == Vector3.zero || Time.deltaTime <= 0f) return;
            Vector3 move = Vector3.MoveTowards(transform.position, m_Destination, speed * Time.deltaTime) - transform.position;
            transform.position += move;
            velocity = move / Time.deltaTime;
            if (move.x != 0f || move.z != 0f) transform.rotation = Quaternion.LookRotation(new Vector3(move.x, 0f, move.z));
        }
    }
}
