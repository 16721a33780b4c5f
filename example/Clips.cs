using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// The host's part of the missing animation clips of the humans: a step every half cycle while walking, the
/// fall's FixFallingPosition once wounded and the death cry once killed, sent as the clips' events would be.
/// The fall and the death are logged, as that is all the host can show of them.
/// </summary>
public class HumanClips : MonoBehaviour {
    Animator anim;
    NavMeshAgent agent;
    float stepTimer;
    bool fell, died;

    void Awake() {
        anim = GetComponent<Animator>();
        agent = GetComponent<NavMeshAgent>();
    }

    void Update() {
        if (!fell && anim.GetInteger("Wounded") == 1) {
            fell = true;
            Debug.Log(name + " falls wounded");
            gameObject.SendMessage("FixFallingPosition");
        }
        if (!died && anim.GetInteger("Killed") == 1) {
            died = true;
            Debug.Log(name + " dies");
            gameObject.SendMessage("PlayDeath");
        }
        if (anim.GetInteger("SpeedState") > 0 && agent.enabled && agent.hasPath) {
            stepTimer -= Time.deltaTime * anim.speed;
            if (stepTimer <= 0f) {
                stepTimer = 0.5f;
                gameObject.SendMessage("PlayFootStep");
            }
        }
    }
}

/// <summary>
/// The host's part of a clip that ends by removing its object (the noise pulse).
/// </summary>
public class ClipEnd : MonoBehaviour {
    public float length;

    void Start() {
        Destroy(gameObject, length);
    }
}
