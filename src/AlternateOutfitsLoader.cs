/*
 * Holds the alternate outfit sprites of the lovable NPCs, which EventManager swaps into an event's
 * illustrations when an NPC changes outfit. AlternateOutfitsDictionary maps each sprite's name
 * (npc_<name>_<NN>_<mood>) to its index in AlternateOutfitsSprites.
 */
using System.Collections.Generic;
using UnityEngine;

public class AlternateOutfitsLoader : MonoBehaviour
{
    public static AlternateOutfitsLoader Instance = null;

    public Sprite[] AlternateOutfitsSprites;

    public Dictionary<string, int> AlternateOutfitsDictionary = new Dictionary<string, int>();

    void Awake()
    {
        Instance = this;

        AlternateOutfitsDictionary.Clear();
        for (int i = 0; i < AlternateOutfitsSprites.Length; i++)
        {
            AlternateOutfitsDictionary[AlternateOutfitsSprites[i].name] = i;
        }
    }
}
