/*
 * Lets the player tap inventory slots to equip arrows: while enabled it listens for finger-up
 * events, casts a ray from the main camera through the touch point, and hands the hit
 * InventorySlot's object to the player's Shoot component. Taps only count while the child
 * renderers are shown, which ToggleActiveStateOfInventoryButtons flips.
 */
using UnityEngine;


public class InventoryMenu : MonoBehaviour {

    Ray rayWorldPositionFingerTouch;
    RaycastHit hit;
    public GameObject[] ArrowInventoryButtons;
    Shoot PlayerObj;
    bool bVisible = true;
    
	// Use this for initialization
	void Start ()
    {
        
	}

    void OnEnable()
    {
        PlayerObj = GameObject.FindGameObjectWithTag("Player").GetComponent<Shoot>();
        FingerGestures.OnFingerUp += FingerGestures_OnFingerUp;
        // bVisible starts true and is flipped here, so each enable toggles visibility and the
        // first one hides the buttons.
        ToggleActiveStateOfInventoryButtons();

    }

    void OnDisable()
    {
        // Unsubscribing stops a disabled menu reacting to taps and avoids a doubled handler on the
        // next enable.
        FingerGestures.OnFingerUp -= FingerGestures_OnFingerUp;
    }

    void FingerGestures_OnFingerUp(int fingerIndex, Vector2 fingerPos, float timeHeldDown)
    {
        GameObject HitGO = FindGameObjectCollidingWithRay(fingerPos);
        if (HitGO != null)
        {
            InventorySlot ObjHit = HitGO.GetComponent<InventorySlot>();
            if (ObjHit != null && bVisible)
            {
                PlayerObj.EquipArrow(ObjHit.GetAssociatedGameObject());
            }
        }
    }

    private GameObject FindGameObjectCollidingWithRay(Vector2 vec2Pos)
    {
        rayWorldPositionFingerTouch = Camera.main.ScreenPointToRay(new Vector3(vec2Pos.x, vec2Pos.y, 0.0f));
        hit = new RaycastHit();
        bool bHitCollider = Physics.Raycast(rayWorldPositionFingerTouch, out hit);

        if (bHitCollider)
        {
            return hit.collider.gameObject;
        }


        return null;
    }

    public void ToggleActiveStateOfInventoryButtons()
    {
        bVisible = !bVisible;
        Transform[] childrenTransformLookUpObj = gameObject.GetComponentsInChildren<Transform>();
        int iCount = 0;
        foreach (Transform pTransform in childrenTransformLookUpObj)
        {
            // Entry 0 is this object's own transform, so only children are shown or hidden.
            if (iCount != 0)
            {
                if (pTransform.renderer != null)
                {
                    pTransform.renderer.enabled = bVisible;
                }
            }
            iCount++;
        }

    }
}
