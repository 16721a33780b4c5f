/*
 * On start, sends the attached NavMeshAgent toward dest's position, then logs every frame whether
 * the agent has a path.
 */
using UnityEngine;
using UnityEngine.AI;

public class TmpNav : MonoBehaviour {

    public Transform dest;
    private NavMeshAgent agent;
    
    void Start() {
        agent = GetComponent<NavMeshAgent>();
        agent.SetDestination(dest.position);
    }

    void Update () {
        Debug.Log("hasPath: " + agent.hasPath);
    }
    
}
