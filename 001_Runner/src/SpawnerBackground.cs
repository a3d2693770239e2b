/*
 * Places a random background prefab where a collider on a layer in m_collisionMask enters this
 * trigger, and spaces placements by keeping the last collider that caused one and requiring
 * minimunDistance from it.
 */
using UnityEngine;

[RequireComponent(typeof(Collider2D))]
public class SpawnerBackground : MonoBehaviour
{
    [SerializeField]
    private GameObject[] m_backgroundPRFB;
    [SerializeField]
    private float m_minimunDistance;
    [SerializeField]
    private LayerMask m_collisionMask;
    [SerializeField]
    private Collider2D m_lastSpawn;

    public float minimunDistance
    {
        get
        {
            return m_minimunDistance;
        }
    }

    public Vector3 lastSpawn
    {
        get
        {
            return m_lastSpawn.transform.position;
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if ((m_collisionMask.value & (1 << other.gameObject.layer)) > 0)
        {
            // With no collider kept yet, the first entry always spawns; after that, distance is
            // measured from that collider's current position, so it follows the collider if it has
            // moved.
            if (m_lastSpawn != null)
            {
                if ((other.transform.position - m_lastSpawn.transform.position).magnitude >= minimunDistance)
                {
                    Spawn(other.transform.position);
                    m_lastSpawn = other;
                }
            }
            else
            {
                Spawn(other.transform.position);
                m_lastSpawn = other;
            }

        }
    }

    public void Spawn(Vector3 sp)
    {
        GameObject background = PickBackground();
        if (background != null)
        {
            Instantiate(background, sp, background.transform.rotation);
        }
    }

    private GameObject PickBackground()
    {
        GameObject ret = null;

        // An empty list leaves ret null, and Spawn then places nothing.
        if (m_backgroundPRFB.Length > 0)
        {
            ret = m_backgroundPRFB[Random.Range(0, m_backgroundPRFB.Length)];
        }

        return ret;
    }
}
