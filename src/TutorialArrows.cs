/*
 * Holds one tutorial arrow object per TutorialArrowType and shows at most one at a time. Init must
 * run first: it maps each type to a child named after the type plus "Arrow", except two types
 * wired from inspector fields, then hides them all. Later calls index that map, which must cover
 * every enum value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TutorialArrows : IxdeniaBehaviour
{
    public static TutorialArrows instance;

    Dictionary<TutorialArrowType, GameObject> arrowsByType;

    // exceptions that don't match their TutorialArrowType String
    public GameObject moduleArrow;
    public GameObject buyButtonArrow;

    public void Init()
    {
        Hide();

        arrowsByType = new Dictionary<TutorialArrowType, GameObject>();

        List<TutorialArrowType> arrowTypeList = IxdeniaUtils.GetEnumList<TutorialArrowType>();
        foreach (TutorialArrowType type in arrowTypeList)
        {
            if (type == TutorialArrowType.Module || type == TutorialArrowType.BuyButton) continue;   // exceptions

            // Example: a type named X is looked up as the child "XArrow".
            arrowsByType[type] = FindGameObject(type + "Arrow");
        }

        // exceptions that don't match their TutorialArrowType String
        arrowsByType[TutorialArrowType.Module] = moduleArrow;
        arrowsByType[TutorialArrowType.BuyButton] = buyButtonArrow;

        HideArrows();
    }

    public void ShowArrow(TutorialArrowType arrowType)
    {
        // Hiding all arrows before activating one keeps only the requested arrow visible; the
        // sound plays on every call, even for the arrow already shown.
        Show();
        HideArrows();
        arrowsByType[arrowType].SetActive(true);

        AudioManager.PlaySound(SoundEffectName.achievement_unlocked);
    }

    public void HideArrow(TutorialArrowType arrowType)
    {
        arrowsByType[arrowType].SetActive(false);
    }

    public void HideArrows()
    {
        foreach (TutorialArrowType type in IxdeniaUtils.GetEnumList<TutorialArrowType>())
        {
            // Walks every enum value, so a type missing from the map throws KeyNotFoundException,
            // and a call before Init fails on the null map.
            arrowsByType[type].SetActive(false);
        }
    }
}
