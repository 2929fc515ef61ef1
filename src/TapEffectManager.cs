using System.Collections;
using UnityEngine;

/// <summary>
/// Plays a short effect where the finger touched; the effects are used in turn.
/// </summary>
public class TapEffectManager : MonoBehaviour
{
    public GameObject[] explosions;
    public float lifeTime = 0.5f;
    int nextExplosion;

    public void CreateExplosion(Vector2 position)
    {
        GameObject explosion = explosions[nextExplosion];
        nextExplosion = (nextExplosion + 1) % explosions.Length;
        explosion.transform.position = position;
        StartCoroutine(Explode(explosion));
    }

    IEnumerator Explode(GameObject explosion)
    {
        explosion.SetActive(true);
        yield return new WaitForSeconds(lifeTime);
        explosion.SetActive(false);
    }
}
