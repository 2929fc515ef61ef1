using System.Collections;
using UnityEngine;

/// <summary>
/// One raider: walks from its spawn point along the point's forward axis toward the house. Stopped by
/// the raid button through Off; one that walks its full time takes the gold and leaves.
/// </summary>
public class PredatorWalk : MonoBehaviour
{
    public PredatorsManager predatorsManager;
    public float walkTime = 8;
    public float speed = 1;

    public void StartAttak(Transform spawnPoint)
    {
        Off();
        transform.position = spawnPoint.position;
        transform.eulerAngles = spawnPoint.eulerAngles;
        gameObject.SetActive(true);
        StartCoroutine(Walk());
    }

    IEnumerator Walk()
    {
        float timer = 0;
        while (timer < walkTime)
        {
            transform.position += transform.forward * speed * Time.deltaTime;
            timer += Time.deltaTime;
            yield return null;
        }
        predatorsManager.MinusGold();
        Off();
    }

    /// <summary>
    /// Hiding the predator also ends its walk.
    /// </summary>
    public void Off()
    {
        gameObject.SetActive(false);
    }
}
