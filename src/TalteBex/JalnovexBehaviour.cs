using UnityEngine;

namespace TalteBex
{
    /// <summary>
    /// The MonoBehaviour that the game's scripts derive from.
    /// </summary>
    public class JalnovexBehaviour : MonoBehaviour
    {
    }
}
