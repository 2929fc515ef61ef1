using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns up to three predator raids at a time in the current district, one per owned house that has
/// a raid slot; each raid shows a button the player taps to stop it.
/// </summary>
public class PredatorsManager : MonoBehaviour
{
    public Transform[] spavnPoints;
    public GameObject[] buttons;
    public List<PredatorWalk> walkNow = new List<PredatorWalk>();
    public PredatorWalk[] predators;
    public GameManager gameManager;
    public float TimeToAttak;
    float timer;

    int firstPredator;
    // Use this for initialization
    void Start()
    {
        gameManager = GameManager.instance;
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
        if (timer > TimeToAttak)
        {
            if (!gameManager.pause)
            {
                // Restarting the countdown only when not paused means a paused game keeps timer
                // above the threshold and raids fire on the first unpaused frame.
                TimeToAttak = Random.Range(10, 15);
                timer = 0;
                // A new wave starts only after the first raid button is gone, so waves do not
                // stack on slot 0.
                if (!buttons[0].activeInHierarchy)
                {
                    Spavnpredators();
                }
            }

        }
    }

    /// <summary>
    /// The id must match the slot offset used in Spavnpredators, since the predator is found as
    /// firstPredator + id from the last wave.
    /// </summary>
    public void SaveButton(int id)
    {
        predators[firstPredator + id].Off();
        buttons[id].SetActive(false);

    }

    public void MinusGold()
    {
        // Costs a tenth of the gold, rounded down by integer division: 1234 gold loses 123.
        PlayerData.instance.gold -= PlayerData.instance.gold / 10;
        for (int i = 0; i < 3; i++)
        {
            buttons[i].SetActive(false);
        }
    }

    void Spavnpredators()
    {
        // The upper bound is exclusive, so this yields 1 to 3 raids.
        int randomAmount = Random.Range(1, 4);
         // Leaves room for firstPredator + 2, so predators needs at least four entries for a
         // non-empty range.
         firstPredator = Random.Range(0, predators.Length-3);
        for (int i = 0; i < randomAmount; i++)
        {
            // Each district holds nine houses, so district d uses houseSet indices 9d+3, 9d+5 and
            // 9d+8, and spawn points 3d to 3d+2.
            if (i == 0 && PlayerData.instance.houseSet[3 + gameManager.curretDistrict * 9].own)
            {
                gameManager.musicManager.PlayPredatorMusic();
                predators[firstPredator].StartAttak(spavnPoints[gameManager.curretDistrict * 3 + 0]);
                
                buttons[0].SetActive(true);
                walkNow.Add(predators[firstPredator]);
            }
            if (i == 1 && PlayerData.instance.houseSet[5 + gameManager.curretDistrict * 9].own)
            {
                predators[firstPredator + 1].StartAttak(spavnPoints[gameManager.curretDistrict * 3 + 1]);
                buttons[1].SetActive(true);
                walkNow.Add(predators[firstPredator + 1]);
            }
            if (i == 2 && PlayerData.instance.houseSet[8 + gameManager.curretDistrict * 9].own)
            {
                predators[firstPredator + 2].StartAttak(spavnPoints[gameManager.curretDistrict * 3 + 2]);
                buttons[2].SetActive(true);
                walkNow.Add(predators[firstPredator + 2]);
            }
        }
    }
}
