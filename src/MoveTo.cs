/*
 * Moves a NavMeshAgent to wherever the player clicks. On each left click that is not over a UI
 * element, a ray from the main camera is cast, and the agent's destination becomes the point it
 * hits. Clicks that hit nothing are ignored.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;

public class MoveTo : MonoBehaviour
{
    public Transform goal;
    public EventSystem es;
    private NavMeshAgent agent;
    public Animator anim;

	// Use this for initialization
	void Start () {
        agent = GetComponent<NavMeshAgent>();
	}

	// Update is called once per frame
	void Update () {
        if (Input.GetMouseButtonDown(0) && !es.IsPointerOverGameObject())
        {
            RaycastHit hit;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit))
            {
                agent.destination = hit.point;
            }
        }
    }
}
