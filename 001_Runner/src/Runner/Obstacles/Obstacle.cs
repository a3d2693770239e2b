/*
 * Empty abstract MonoBehaviour base; it declares no members and adds only a shared type.
 */
using UnityEngine;

namespace Runner.Obstacles
{
    public abstract class Obstacle : MonoBehaviour
    {
        
    }
}
