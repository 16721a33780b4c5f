/*
 * Runs a monster's greeting cutscene when triggered, then hands control to its MonsterMind.
 * Trigger does this only when inCharge: it hides the UI and enables this component. Update then
 * turns the player to playerEndRotationY over one second with input blocked, switches to the zoom
 * camera and narrows its field of view, and plays one of two greeting animations. Once the
 * animator reaches idle, it waits two more seconds before restoring the camera, UI and input. The
 * brain is enabled once delayBeforeActivation has also run out.
 */
using UnityEngine;

public class MonsterGreet : Triggerable {

    private const string greet1 = "left_turn_2";
    private const string greet2 = "right_turn_2";
    private const string idle = "idle";

    private bool triggered = false;
    private bool startedAnim = false;

    public MonsterMind brain;
    public bool inCharge;

    public float delayBeforeActivation;

    public bool shouldActivateBody;
    public Camera zoomerCam;
    public float minFOV;
    public float playerEndRotationY;
    
    private float playerStartRotationY;
    private float playerCamStartRotationX;
    private float waitTimer;
    private float oneSecTimer;

    private Transform playerTr;
    private Camera playerCam;
    private Animator anim;

    public void Start() {

        anim = GetComponent<Animator>();
        // The huge value keeps the countdown from finishing before the idle state clamps it to two
        // seconds.
        waitTimer = 9999999f;
        
    }

    public override void Trigger() {

        if( !inCharge ) { return; }

        playerTr = GameObject.FindGameObjectWithTag( "Player" ).transform;
        UIManager.Instance.SetActiveAll( false );
        
        this.enabled = true;
        if( shouldActivateBody ) { gameObject.SetActive( true ); }

        playerCam = Camera.main;
        playerStartRotationY = playerTr.rotation.eulerAngles.y;
        playerCamStartRotationX = playerCam.transform.localRotation.x;
        
    }

    void Update() {
        
        if( !triggered ) {
            PlayerMovement.Instance.blockInput = true;

            // oneSecTimer is the lerp factor, so the turn takes one second. Quaternion.Lerp clamps
            // it, and at 0.5 s the yaw is about halfway.
            playerTr.rotation = Quaternion.Lerp( Quaternion.Euler(0f,playerStartRotationY,0f), Quaternion.Euler(0f,playerEndRotationY,0f), oneSecTimer);
            playerCam.transform.localRotation = Quaternion.identity;

            oneSecTimer += Time.deltaTime;

            if( oneSecTimer < 1f ) { return; }
            triggered = true;
            zoomerCam.gameObject.SetActive( true );
        }

        if( zoomerCam.fieldOfView > minFOV ) {
            // Narrows by 25 degrees per second, never below minFOV.
            zoomerCam.fieldOfView = Mathf.Max( minFOV, zoomerCam.fieldOfView - 25 * Time.deltaTime );    
        }

        if( triggered && !startedAnim ) {
            // Integer Random.Range(0, 2) gives 0 or 1, so each greeting is equally likely.
            anim.Play( Random.Range( 0, 2 ) == 0 ? greet1 : greet2 );
            startedAnim = true;
        } else if( gameObject.activeSelf ) {
            if( anim.GetCurrentAnimatorStateInfo(0).IsName( idle ) && waitTimer > 2f ) {
                waitTimer = 2f;
            }
        }      

        if( waitTimer >= 0 ) {
            waitTimer -= Time.deltaTime;
            
            if( waitTimer < 0 ) {
                playerCam.gameObject.SetActive( true );
                zoomerCam.gameObject.SetActive( false );
                playerTr.rotation = Quaternion.Euler(0f,playerEndRotationY,0f);
                UIManager.Instance.SetActiveAll( true );
                TutorialManager.Instance.ShowMonsterInfo();
                PlayerMovement.Instance.blockInput = false;
                // A delay under 0.01 s activates the brain at once; otherwise the else branch
                // below counts the delay down on later frames.
                if( delayBeforeActivation < 0.01f ) {
                    this.enabled = false;
                    brain.enabled = true;
                }
            }
        } else {
            delayBeforeActivation -= Time.deltaTime;
            if( delayBeforeActivation < 0f ) {
                this.enabled = false;
                brain.enabled = true;
            }
        }

    }

}
