/*
 * Drives one end of an arm from a UI handle that is kept over that end's world object on the
 * canvas. Dragging the handle either turns the arm's grandparent about the vertical axis or moves
 * the end freely within a radius of the base. While the key is held, the left end (Q) or right end
 * (E) grabs a tagged item within grabRadius through the item's Pickup and Drop methods. The list
 * of items is built at Start and shrinks through RemoveMe or null removal.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class NoodleController : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public GameObject WorldObject;
    public GameObject canvas;
    public Transform baseObject;
    public float radius = 1f;
    public float grabRadius = 0.5f;
    /// <summary>
    /// Height of the base taken at Start. It is added to each ray hit's y, so dragged targets sit
    /// at arm height above the surface.
    /// </summary>
    private float armHeight;
    /// <summary>
    /// List of objects tagged "item". RemoveMe drops one entry and updateItems rescans the scene.
    /// </summary>
    List<GameObject> items;

    RectTransform UI_Element;
    RectTransform CanvasRect;

    private Vector3 startPos;
    private Vector2 guistartPos;
    private bool follow = false;

    public bool isEndRight;
    public bool isEndLeft;

    private GameObject heldItem;

    // Start is called before the first frame update
    void Start()
    {
        items = new List<GameObject>(GameObject.FindGameObjectsWithTag("item"));
        armHeight = baseObject.transform.position.y;
        UI_Element = GetComponent<RectTransform>();
        CanvasRect = canvas.GetComponent<RectTransform>();
    }

    // Update is called once per frame
    void Update()
    {
        // Turns the viewport position (0 to 1) into canvas units measured from the canvas centre.
        // For example, viewport x 0.75 on an 800-wide canvas gives 0.75*800 - 400 = 200.
        Vector2 ViewportPosition = Camera.main.WorldToViewportPoint(WorldObject.transform.position);
        Vector2 WorldObject_ScreenPosition = new Vector2(
        ((ViewportPosition.x * CanvasRect.sizeDelta.x) - (CanvasRect.sizeDelta.x * 0.5f)),
        ((ViewportPosition.y * CanvasRect.sizeDelta.y) - (CanvasRect.sizeDelta.y * 0.5f)));

        UI_Element.anchoredPosition = WorldObject_ScreenPosition;

        // A shipped box is destroyed with no RemoveMe, and lists itself in its last frame, so
        // destroyed items are dropped here before any distance check.
        items.RemoveAll(g => g == null);

        if (isEndLeft)
        {
            if (Input.GetKeyDown(KeyCode.Q))
            {
                // Every item in range is picked up in turn, and each one drops the one before. So
                // the last in-range item in list order ends up held.
                foreach (GameObject g in items) {
                    Debug.Log(Vector3.Distance(g.transform.position, WorldObject.transform.position));
                    if (Vector3.Distance(g.transform.position, WorldObject.transform.position) <= grabRadius)
                    {
                        if (heldItem != null)
                        {
                            heldItem.GetComponent<Item>().Drop();
                        }
                        g.GetComponent<Item>().Pickup(WorldObject.transform);
                        heldItem = g;
                    }
                }
            }
            // Letting go of Q drops whatever is held and frees the hand.
            if (Input.GetKeyUp(KeyCode.Q))
            {
                if (heldItem != null)
                {
                    heldItem.GetComponent<Item>().Drop();
                    heldItem = null;
                }
            }
        }

        if (isEndRight)
        {
            if (Input.GetKeyDown(KeyCode.E))
            {
                foreach (GameObject g in items)
                {
                    if (Vector3.Distance(g.transform.position, WorldObject.transform.position) <= grabRadius)
                    {
                        // Unlike Q, E keeps the first in-range item and ignores the rest while
                        // something is held.
                        if (heldItem == null)
                        {
                            g.GetComponent<Item>().Pickup(WorldObject.transform);
                            heldItem = g;
                        }
                    }
                }
            }
            if (Input.GetKeyUp(KeyCode.E))
            {
                if (heldItem != null)
                {
                    heldItem.GetComponent<Item>().Drop();
                    heldItem = null;
                }
            }
        }
    }


    public void OnBeginDrag(PointerEventData eventData)
    {
        Debug.Log("BEIGN");
        follow = true;

        guistartPos = UI_Element.anchoredPosition;
        // The end's position at drag start is the reference for the rotation angle in OnDrag.
        startPos = WorldObject.transform.position;
        
    }

    public void OnDrag(PointerEventData data)
    {
        RaycastHit hit;
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        if (Physics.Raycast(ray, out hit))
        {
            if (isEndRight || isEndLeft) {


                // Both vectors are horizontal (x, z) offsets from the base, so height plays no
                // part in the angle.
                Vector2 start = new Vector2((startPos - baseObject.transform.position).x, (startPos - baseObject.transform.position).z);
                Vector2 endpoint = new Vector2(((new Vector3(hit.point.x, hit.point.y + armHeight, hit.point.z)) - baseObject.transform.position).x, ((new Vector3(hit.point.x, hit.point.y + armHeight, hit.point.z)) - baseObject.transform.position).z);

                if (isEndLeft)
                {
                    // The rotation is replaced, not added to, so the arm always sits at the angle
                    // swept since the drag began. SignedAngle counts counterclockwise in (x, z),
                    // while a positive turn about up goes the other way, hence the minus. For
                    // example, start (1,0) and endpoint (0,1) give 90, and a rotation of -90 turns
                    // +x to +z.
                    WorldObject.transform.parent.parent.rotation = Quaternion.AngleAxis(-Vector2.SignedAngle(start, endpoint), Vector3.up);
                }
                else
                {
                    // 360 minus the angle is the same rotation as the negated angle used for the
                    // left end.
                    WorldObject.transform.parent.parent.rotation = Quaternion.AngleAxis(360 - Vector2.SignedAngle(start, endpoint), Vector3.up);
                }
            }
            else { 
                // The raised offset is clamped to radius. For example, an offset of (3,0,4) has
                // length 5, and with radius 1 it becomes (0.6,0,0.8).
                WorldObject.transform.position = baseObject.position + Vector3.ClampMagnitude((new Vector3(hit.point.x, hit.point.y + armHeight, hit.point.z) - baseObject.position), radius);
            }
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        Debug.Log("STOP");
    }

    public void RemoveMe(GameObject me) {
        items.Remove(me);
    }

    public void updateItems() {
        items = new List<GameObject>(GameObject.FindGameObjectsWithTag("item"));
    }
}
