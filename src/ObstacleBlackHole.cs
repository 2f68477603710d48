using UnityEngine;
using TalteBex;

public class ObstacleBlackHole : JalnovexBehaviour
{
    private const float speed = 30f;

    [SerializeField] private Transform sprite;

    private void Update()
    {
        // Spins at 30 degrees per second of unscaled time.
        sprite.Rotate(Vector3.forward, speed * Time.unscaledDeltaTime);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag.Equals("Player"))
        {
            // Only a local CharacterControlClient that touches it is killed here. Other tagged
            // colliders only get the flash.
            CharacterControlClient player = other.GetComponent<CharacterControlClient>();
            if (player != null)
            {
                player.Dead();
            }

            Singleton<ParticleEffect>.Instance.ShowFlash(transform.position);
        }
    }
}
