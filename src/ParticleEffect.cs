/*
 * Effect spawner reached through Singleton: ShowHit and ShowFlash each instantiate their prefab at
 * the given 2D point, with z set to -1.
 */
using UnityEngine;
using TalteBex;

public class ParticleEffect : JalnovexBehaviour
{
    [SerializeField] private GameObject prefabHit;
    [SerializeField] private GameObject prefabFlash;

    private void Awake()
    {
        Singleton<ParticleEffect>.Instance = this;
    }

    public void ShowHit(Vector2 worldpos)
    {
        GameObject effect = GameObject.Instantiate(prefabHit);

        effect.transform.position = new Vector3(worldpos.x, worldpos.y, -1f);
    }

    public void ShowFlash(Vector2 worldpos)
    {
        GameObject effect = GameObject.Instantiate(prefabFlash);

        effect.transform.position = new Vector3(worldpos.x, worldpos.y, -1f);
    }
}
