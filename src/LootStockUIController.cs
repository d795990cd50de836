/*
 * Manages the stage loot icons. PrepareNextStageLootDestination gives normal and special loot each
 * a fixed object, activates it and returns its transform as a destination. After a 0.3 s delay it
 * adds the loot to that object's StageLootUIController. ShowLootsContents later slides every loot
 * object, last to first, to a common destination and hides it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LootStockUIController : MonoBehaviour
{
    public GameObject[] stageLootObjects;
    public Transform showLootFinalDestination;
    /// <summary>
    /// -1 means this kind of loot has not been given an object yet.
    /// </summary>
    private int specialIndex = -1;
    private int normalIndex = -1;

    public Transform PrepareNextStageLootDestination(bool specialLoot = false)
    {
        int index = GetLootObjectIndex(specialLoot);
        if (!stageLootObjects[index].activeSelf)
        {
            stageLootObjects[index].SetActive(true);
        }
        
        // The transform is returned at once; the coroutine adds the loot only after the delay.
        StartCoroutine(NewLootEarned(stageLootObjects[index], specialLoot));
        return stageLootObjects[index].transform;
    }

    int GetLootObjectIndex(bool specialLoot)
    {
        // Whichever kind appears first takes object 0 and the other takes object 1, and both stay
        // fixed. For example, normal then special gives normal 0 and special 1; special first
        // gives special 0 and normal 1.
        int index = 0;
        if (specialLoot)
        {
            if (specialIndex == -1)
            {
                if (normalIndex == -1)
                {
                    specialIndex = 0;
                }
                else
                {
                    specialIndex = 1;
                }
            }
            index = specialIndex;
        }
        else
        {
            if (normalIndex == -1)
            {
                if (specialIndex == -1)
                {
                    normalIndex = 0;
                }
                else
                {
                    normalIndex = 1;
                }
            }
            index = normalIndex;
        }

        return index;
    }

    IEnumerator NewLootEarned(GameObject lootObject, bool specialLoot)
    {
        yield return StartCoroutine(MiniGameRealTime.instance.Wait(0.3f));
        StageLootUIController sLootC = lootObject.GetComponent<StageLootUIController>();
        if (sLootC == null)
        {
            Log.Debug("Warning: LootStock UI enabled/disabled element is null !");
            yield break;
        }
        if (specialLoot)
        {
            sLootC.AddSpecialLoot();
        }
        else
        {
            sLootC.AddNormalLoot();
        }
        yield return null;
    }

    public IEnumerator ShowLootsContents()
    {
        Log.Debug("LootStockUIController:ShowLootsContents:");
        // Moves every object in the array, active or not, one at a time.
        int actualBox = stageLootObjects.Length - 1;
        while (actualBox >= 0)
        {
            GameObject lootBox = stageLootObjects[actualBox];
            yield return StartCoroutine(MoveLootCR(lootBox));
            actualBox--;
        }
        yield return null;
    }
    
    IEnumerator MoveLootCR(GameObject lootBox)
    {
        Log.Debug("LootStockUIController:MoveLootCR:");
        float currentTime = 0;
        float totalTime = 0.2f;
        Vector3 actualPosition = lootBox.transform.position;
        Vector3 valueVector = actualPosition;
        // Lerp stops short of t = 1, and the object is hidden right after, so the exact final
        // position is never shown.
        while (currentTime < totalTime)
        {
            valueVector = Vector3.Lerp(actualPosition, showLootFinalDestination.position, (currentTime / totalTime));
            lootBox.transform.position = valueVector;
            currentTime += Time.deltaTime;
            yield return null;
        }
        lootBox.SetActive(false);
    }
}
