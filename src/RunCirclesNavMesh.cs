using UnityEngine;

/// <summary>
/// Patrols an enemy through its points, round and round. The patrol walks right up to each
/// point; the agent's own stopping distance is kept in nmaStoppingDistance.
/// </summary>
public class RunCirclesNavMesh : MonoBehaviour
{
    public Transform[] points;

    public float nmaStoppingDistance;

    public int currentPoint;

    NavMeshAgent nma;

    void Start()
    {
        nma = GetComponent<NavMeshAgent>();
        nmaStoppingDistance = nma.stoppingDistance;
        nma.stoppingDistance = 0f;
        nma.SetDestination(points[currentPoint].position);
    }

    void Update()
    {
        if (nma.remainingDistance < 0.1f)
        {
            currentPoint = (currentPoint + 1) % points.Length;
            nma.SetDestination(points[currentPoint].position);
        }
    }
}
