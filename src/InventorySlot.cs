/*
 * Holds the object that InventoryMenu equips when this slot is tapped.
 */
using UnityEngine;

public class InventorySlot : MonoBehaviour 
{
    public GameObject AssociatedGameObject;

    public GameObject GetAssociatedGameObject()
    {
        return AssociatedGameObject;
    }
}
