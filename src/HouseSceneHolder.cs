/*
 * Shows one of five model sets for a house and pulses its scale on demand. Awake gathers the five
 * inspector arrays into houselvl. SetUpLvL turns on only the set for the given level, or none when
 * the house is unowned, and records that level. ScaleForm starts a coroutine that grows and then
 * shrinks the recorded set, and scaleNow keeps two pulses from overlapping.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HouseSceneHolder : MonoBehaviour
{

    public GameObject houseGO;
    /// <summary>
    /// True while a pulse runs; a ScaleForm call made during it yields once and changes nothing.
    /// </summary>
    public bool scaleNow;
    public GameObject[] lvl;
    public GameObject[] lvl1;
    public GameObject[] lvl2;
    public GameObject[] lvl3;
    public GameObject[] lvl4;
    int curretLvl;
    /// <summary>
    /// Has five slots that Awake fills, so SetUpLvL and ScaleHome need Awake to have run first.
    /// </summary>
    public GameObject[][] houselvl = new GameObject[5][];


    private void Awake()
    {
        houselvl[0] = lvl;
        houselvl[1] = lvl1;
        houselvl[2] = lvl2;
        houselvl[3] = lvl3;
        houselvl[4] = lvl4;
    }

    public void SetUpLvL(int curretLvl, bool own)
    {
        if (!own)
        {
            // An unowned house maps to -1, which matches no index, so the loop below hides every
            // set.
            curretLvl = -1;
        }
        this.curretLvl = curretLvl;
        for (int i = 0; i < houselvl.Length; i++)
        {
            if (i == curretLvl)
            {
                for (int g = 0; g < houselvl[i].Length; g++)
                {
                    houselvl[i][g].SetActive(true);
                }


            }
            else
            {
                for (int j = 0; j < houselvl[i].Length; j++)
                {
                    houselvl[i][j].SetActive(false);

                }
            }
        }
    }

    public void ScaleForm(bool crit)
    {
        StartCoroutine(ScaleHome(crit));
    }


    IEnumerator ScaleHome(bool crit)
    {
        // The step is 0.04 to 0.07 per axis and the delay between steps is 0.01 to 0.03 seconds,
        // both drawn at random; crit fixes the step at 0.07.
        float scaleFactor = 0.04f+Random.Range(0f, 0.03f);
        float speed= 0.01f + Random.Range(0f, 0.02f);
        if (crit)
        {
            scaleFactor = 0.07f;
        }

        if (scaleNow)
        {
            yield return null;
        }
        else
        {
            scaleNow = true;
            int pulseLvl = curretLvl;
            // There are six steps, three growing and then three shrinking by the same amount, so
            // the model comes back to its start size; for example, with a step of 0.07 a scale of
            // 1 goes to 1.21 and back to 1.
            for (int i = 0; i < 6; i++)
            {
                scaleNow = true;
                yield return new WaitForSeconds(speed);
                // Uses the level from SetUpLvL at the pulse's start, so an upgrade meanwhile leaves the
                // old models back at their scale; a value of -1 for an unowned house would throw here.
                for (int g = 0; g < houselvl[pulseLvl].Length; g++)
                {
                    if (i < 3)
                    {
                        houselvl[pulseLvl][g].transform.localScale += new Vector3(scaleFactor, scaleFactor, scaleFactor);
                    }
                    else
                    {
                        houselvl[pulseLvl][g].transform.localScale -= new Vector3(scaleFactor, scaleFactor, scaleFactor);
                    }
                }
            }
            scaleNow = false;
        }
    }
}
