/*
 * Serializable pair of a clothing category (Sleeve 0, Shirt 1 or Pants 2) and the transform held
 * in LastItem.
 */
using UnityEngine;

[System.Serializable]
public class LastScrolled
{
    public enum ClothIndex
    {
        Sleeve = 0,
        Shirt = 1,
        Pants = 2
    }

    public ClothIndex ClothItemIndex;
    public Transform LastItem;
}
