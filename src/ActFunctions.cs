/*
 * Turns serialized Unity objects into IAct instances. An object that already implements IAct is
 * used as it is, and a GameObject is searched for one of a fixed set of act components. Cutscene
 * descriptions also have their sound clips queued into the Sound cache at conversion time.
 * ConvertObjects applies this to an array and can index the results by name.
 */
using System.Collections.Generic;
using UnityEngine;

public static class ActFunctions
{
    public static IAct ConvertObject(Object obj)
    {
        IAct res = obj as IAct;
        if (res == null)
        {
            GameObject go = obj as GameObject;
            if (go != null)
            {
                // Components are tried in this order and the first one found wins, so a GameObject
                // carrying both Dialog and Gameplay converts as Dialog.
                res = go.GetComponent<Dialog>();
                if (res == null)
                {
                    res = go.GetComponent<Gameplay>();
                    if (res == null)
                    {
                        res = go.GetComponent<BossFight1>();
                        if (res == null)
                        {
                            res = go.GetComponent<BossFight2>();
                            if (res == null)
                            {
                                res = go.GetComponent<BossFight3>();
                            }
                        }
                    }
                }
            }
        }
        else
        {
            CutsceneDesc desc = res as CutsceneDesc;
            if (desc != null)
            {
                for (int i = 0, imax = desc.Stages.Count; i < imax; i++)
                {
                    CutsceneDesc.Stage stage = desc.Stages[i];
                    // A stage tagged Sound names its clip in String. Any stage may also carry a
                    // separate Sound clip, and both get cached.
                    if ("Sound" == stage.Tag && !string.IsNullOrEmpty(stage.String))
                    {
                        Sound.Instance.AddClipToCache(stage.String);
                    }
                    if (!string.IsNullOrEmpty(stage.Sound))
                    {
                        Sound.Instance.AddClipToCache(stage.Sound);
                    }
                }
            }
        }
        if (res == null)
        {
            Debug.LogError(obj.name + " is not a act");
        }
        return res;
    }

    public static void ConvertObjects(Object[] acts, out IAct[] actsArray, Dictionary<string, IAct> actDictionary = null)
    {
        int length = acts.Length;
        // The output keeps the input length and index order, and an object that fails to convert
        // leaves a null slot. Acts with equal names overwrite earlier dictionary entries.
        actsArray = new IAct[length];
        for (int i = 0; i < length; i++)
        {
            IAct act = ConvertObject(acts[i]);
            if (act != null)
            {
                if (actDictionary != null)
                {
                    actDictionary[act.GetName()] = act;
                }
                actsArray[i] = act;
            }
        }
    }
}
