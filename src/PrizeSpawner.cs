/*
 * Offers the player three prizes drawn from items not yet unlocked, and records whichever one is
 * taken. Start polls until the shared game state is initialized. If any prize slot is empty it
 * rolls three distinct item ids, saves them, and then instantiates each item's prefab under its
 * spawn point on the UI sorting layer. A touched prize calls the matching PrizeN method, which
 * pushes the other two spawn points' parents off screen and passes the item to RegisterWonItem.
 * RegisterWonItem equips the item or pays it out, clears all three ids and saves, so the next load
 * rolls a fresh set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PrizeSpawner : MonoBehaviour
{
    public Transform ps1;
    public Transform ps2;
    public Transform ps3;

    public Score score;
    public GameStateControl gsc;
    public GUIEvents guiEvents;
    public Text itemText;

    void Start()
    {
        LoadPrizes();
    }

	void Update () {
	
	}

    void LoadPrizes()
    {
        if (gsc.isInitialized)
        {
            // An id of -1 marks an empty slot. The saved roll is reused only when all three ids
            // are set.
            if(gsc.prize1Id != -1 && gsc.prize2Id != -1 && gsc.prize3Id != -1)
            {
                //correct situation
                GameObject go1 = (GameObject)(Instantiate(gsc.AllAvailableItems.Find(x => x.id == gsc.prize1Id).associatedPrefab, ps1.position, new Quaternion()));
                MoveSpritesToUI(go1);
                go1.transform.parent = ps1;

                GameObject go2 = (GameObject)(Instantiate(gsc.AllAvailableItems.Find(x => x.id == gsc.prize2Id).associatedPrefab, ps2.position, new Quaternion()));
                MoveSpritesToUI(go2);
                go2.transform.parent = ps2;

                GameObject go3 = (GameObject)(Instantiate(gsc.AllAvailableItems.Find(x => x.id == gsc.prize3Id).associatedPrefab, ps3.position, new Quaternion()));
                MoveSpritesToUI(go3);
                go3.transform.parent = ps3;
            } else
            {
                //wrong situation
                gsc.prize1Id = -1;
                gsc.prize2Id = -1;
                gsc.prize3Id = -1;

                // The candidate pool is every available item minus those already unlocked.
                // Consolation items are never added to UnlockedItems, so they always stay in the
                // pool.
                List<UnlockableItem> listOfItemsToConsider = new List<UnlockableItem>();
                for (int i = 0; i < gsc.AllAvailableItems.Count; i++)
                {
                    listOfItemsToConsider.Add(gsc.AllAvailableItems[i]);
                }
                foreach (UnlockableItem item in gsc.UnlockedItems)
                {
                    listOfItemsToConsider.Remove(item);
                }

                // Each pick is removed before the next roll, so the three prizes are distinct.
                // This needs at least three candidates, because a roll on an empty list indexes
                // out of range.
                gsc.prize1Id = RollNewItem(listOfItemsToConsider);
                listOfItemsToConsider.Remove(gsc.AllAvailableItems.Find(x => x.id == gsc.prize1Id));

                gsc.prize2Id = RollNewItem(listOfItemsToConsider);
                listOfItemsToConsider.Remove(gsc.AllAvailableItems.Find(x => x.id == gsc.prize2Id));

                gsc.prize3Id = RollNewItem(listOfItemsToConsider);
                listOfItemsToConsider.Remove(gsc.AllAvailableItems.Find(x => x.id == gsc.prize3Id));

                gsc.Save();

                // The recursive call now finds all three ids set and takes the instantiate branch.
                LoadPrizes();
            }
        } else
        {
            // Until the game state reports initialized, this retries every 0.1 s, and nothing is
            // rolled or shown before then.
            Invoke("LoadPrizes", 0.1f);
        }
    }

    void MoveSpritesToUI(GameObject item)
    {
        SpriteRenderer[] srs = item.GetComponentsInChildren<SpriteRenderer>();
        foreach(SpriteRenderer sr in srs)
        {
            sr.sortingLayerName = "UI_Modelfish";
        }

        ParticleSystem[] pss = item.GetComponentsInChildren<ParticleSystem>();
        foreach(ParticleSystem ps in pss)
        {
            ps.GetComponent<Renderer>().sortingLayerName = "UI_Modelfish";
        }
    }

    int RollNewItem(List<UnlockableItem> listWithItems)
    {
        // Integer Random.Range excludes the upper bound, so the index runs from 0 to Count-1.
        return listWithItems[UnityEngine.Random.Range(0,listWithItems.Count)].id;
    }

    public void Prize1Unlocked()
    {
        UnlockableItem item = gsc.AllAvailableItems.Find(x => x.id == gsc.prize1Id);
        RemovePrize(ps2);
        RemovePrize(ps3);

        RegisterWonItem(item);
    }

    public void Prize2Unlocked()
    {
        UnlockableItem item = gsc.AllAvailableItems.Find(x => x.id == gsc.prize2Id);
        RemovePrize(ps1);
        RemovePrize(ps3);

        RegisterWonItem(item);
    }

    public void Prize3Unlocked()
    {
        UnlockableItem item = gsc.AllAvailableItems.Find(x => x.id == gsc.prize3Id);
        RemovePrize(ps1);
        RemovePrize(ps2);

        RegisterWonItem(item);
    }

    /// <summary>
    /// The prize is hidden by moving the spawn point's parent far outside the view, not by
    /// destroying it.
    /// </summary>
    public void RemovePrize(Transform t)
    {
        t.parent.position = new Vector3(999999, 999999, 0);
    }
    
    public void RegisterWonItem(UnlockableItem item)
    {
        itemText.text = item.DisplayName;
        if (item.type != UnlockableType.Consolation)
        {
            gsc.UnlockedItems.Add(item);
            GameStateControl.IncrementAchievementByName("fashionAddict", 1);
            // The new item is equipped in its slot at once. Types not listed here are unlocked but
            // not equipped.
            switch (item.type)
            {
                case (UnlockableType.Hat):
                    gsc.currentHatId = item.id;
                    break;
                case (UnlockableType.Glasses):
                    gsc.currentGlassesId = item.id;
                    break;
                case (UnlockableType.Clothing):
                    gsc.currentClothingId = item.id;
                    break;
                case (UnlockableType.Beard):
                    gsc.currentBeardId = item.id;
                    break;
                case (UnlockableType.Accessoire):
                    gsc.currentAccessoireId = item.id;
                    break;
            }
        } else
        {
            // Payouts are matched by the item's name, not its DisplayName. An unmatched name adds
            // nothing but still refreshes the score display.
            switch (item.name)
            {
                case ("consolationx10"):
                    gsc.starfishCount += 10;
                    break;
                case ("consolationx25"):
                    gsc.starfishCount += 25;
                    break;
                case ("consolationx50"):
                    gsc.starfishCount += 50;
                    break;
            }
            score.UpdateStarfishCount(true);
        }
        // Clearing the ids before saving makes the next LoadPrizes roll a new set instead of
        // showing this one again.
        gsc.prize1Id = -1;
        gsc.prize2Id = -1;
        gsc.prize3Id = -1;
        gsc.Save();
        guiEvents.DisplayPachinkoWinGUI();
    }

}
