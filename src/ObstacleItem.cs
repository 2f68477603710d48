/*
 * Spinning item whose trigger only logs a message when a collider tagged Player enters it.
 */
using UnityEngine;
using TalteBex;

public class ObstacleItem : JalnovexBehaviour
{
    private const float speed = 30f;

    [SerializeField] private Transform sprite;

    private void Update()
    {
        sprite.Rotate(Vector3.forward, speed * Time.unscaledDeltaTime);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag.Equals("Player"))
        {
            Debug.Log("Player Died!");
        }
    }
}
