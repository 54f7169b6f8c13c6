/*
 * Lets the player drag a bathroom sponge or towel, or throw a ball; the Gizmo field picks the
 * behaviour for each instance. While dragged, the object follows the pointer at its own screen
 * depth, except that the sponge moves only while BathRoom reports the shower. The sponge and towel
 * start the character's soap animation once per drag and glide back to their start when released.
 * On release, the ball takes its last pointer movement, capped at topSpeed, as its velocity. It
 * then falls under extra gravity and plays a hit sound on collisions.
 */
using System.Collections;
using UnityEngine;

/* This script is to control the Gizmo using this script we can accessing diffrent behaviours
 * like we set the velocity of the ball[Gizmo.ball],Sponge[Gizmo.sponge],Towel 
*/
    public class GizmoTouchFollower : MonoBehaviour
    {
        public gizmo Gizmo;
        /// <summary>
        /// Caps the ball's release velocity. force is the pointer's screen movement over the last
        /// drag frame, in pixels.
        /// </summary>
        public float topSpeed = 10f;
        public float extraGravity = 30f;
        /// <summary>
        /// The base of the exponent used for the ball's hit volume.
        /// </summary>
        private float volumeLevel = 1.1f;
        public ParticleSystem Stars;

        private bool soapTriggered;
        private Vector3 originalPosition, originalRotation, rotation;
        private Rigidbody rigid;
        private Transform trans;
        private Vector3 gameObjectSreenPoint, mousePreviousLocation, mouseCurLocation, force, objectCurrentPosition, objectTargetPosition;
        /// <summary>
        /// Seconds since the last ball hit sound, used to ignore hits closer together than 0.15 s.
        /// </summary>
        private float timeSincePlayed;
		AudioSource _audioSource;

    public enum gizmo
    {
        /// <summary>
        /// Sponge is 0, Towel is 1 and Ball is 2.
        /// </summary>
        Sponge, Towel = 1, Ball
    };

    void Start()
    {
        trans = gameObject.transform;
        rigid = GetComponent<Rigidbody>();
        originalPosition = gameObject.transform.position;
        originalRotation = gameObject.transform.localEulerAngles;
        // The test covers every declared value, so every instance fetches its AudioSource.
        if (Gizmo==gizmo.Ball || Gizmo==gizmo.Towel || Gizmo==gizmo.Sponge)
        {
            _audioSource = GetComponent<AudioSource>();
        }
    }

    void Update()
    {
        timeSincePlayed += Time.deltaTime;
    }

    void OnMouseDown()
    {
        if (Gizmo == gizmo.Ball)
        {
            // Only the ball records its screen depth. Pointer positions use it as z, so force has
            // a z component of 0.
            gameObjectSreenPoint = Camera.main.WorldToScreenPoint(trans.position);
            mousePreviousLocation = new Vector3(Input.mousePosition.x, Input.mousePosition.y, gameObjectSreenPoint.z);
        }
        if (Gizmo == gizmo.Towel || Gizmo==gizmo.Sponge)
        {
            // The sound plays only when the saved sound setting is 1.
            if(PlayerPrefs.GetInt(Constants.SOUND)==1)
            _audioSource.Play();
        }

    }

    void OnMouseDrag()
    {
        // Outside the shower, the sponge ignores dragging completely.
        if (Gizmo == gizmo.Sponge && !BathRoom.instance.isInShower)
        {
            return;
        }
        mouseCurLocation = new Vector3(Input.mousePosition.x, Input.mousePosition.y, gameObjectSreenPoint.z);
        force = mouseCurLocation - mousePreviousLocation;
        mousePreviousLocation = mouseCurLocation;

        Vector3 objectPosition = Camera.main.WorldToScreenPoint(trans.position);
        Vector3 worldPosition = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, objectPosition.z));

        if (Gizmo == gizmo.Sponge)
        {
            // Tilts the sponge from its world position. At x 1 and y 2, the angles are (-5, 1.5,
            // 0).
            rotation = new Vector3(-worldPosition.y * 2.5f, worldPosition.x * 1.5f, 0);
            trans.localEulerAngles = rotation;
            if (!BathRoom.instance.bubbleParticlesVFX.isPlaying)
            {
                BathRoom.instance.bubbleParticlesVFX.Play();
            }
        }
        trans.position = worldPosition;
        // soapTriggered limits the soap trigger to once per drag of the sponge or towel; it is
        // cleared on release. The ball plays no soap.
        if (!soapTriggered && Gizmo != gizmo.Ball)
        {
            // The soap trigger is skipped while the character is already in the soap state.
            if (!(Character.instance.anim.GetCurrentAnimatorStateInfo(0).IsName(Constants.SOAP)))
            {
                soapTriggered = true;
                Character.instance.anim.SetTrigger(Constants.SOAP);
            }
        }

    }

    void OnMouseUp()
    {
        if (Gizmo == gizmo.Sponge || Gizmo == gizmo.Towel)
        {
            // Also clears soapTriggered so the next drag can trigger soap again, and returns the
            // character to idle.
            StartCoroutine(MoveToPosition());
            GetComponent<AudioSource>().Stop();
            soapTriggered = false;
            Character.instance.anim.SetTrigger(Constants.IDLE);
        }
        if (Gizmo == gizmo.Towel)
        {
            if(ShowerTouchFollower.instance.isSoapClear)
            StartCoroutine(ShowStars());
        }
        if (Gizmo == gizmo.Ball)
        {
            // A movement of 20 with topSpeed 10 is scaled to length 10 and keeps its direction.
            if (force.magnitude > topSpeed)
            {
                force = force.normalized * topSpeed;
            }
            rigid.velocity = force;
            // Adds 1 or 2 living-room energy, because the integer Random.Range excludes its upper
            // bound.
            UIButtonHandler.instance.AddEnergy(Constants.LIVINGROOM_ENERGY, UIButtonHandler.instance.livingRoomButton, Random.Range(1, 3));
        }
    }

    IEnumerator MoveToPosition()
    {
        // The collider is off during the return, so the object cannot be grabbed mid-flight.
        GetComponent<BoxCollider>().enabled = false;
        float distance = Vector3.Distance(trans.position, originalPosition);
        var speed = 50f;
        trans.localEulerAngles = originalRotation;
        // Moves at 50 units per second and stops within 0.1 units of the start.
        while (distance > 0.1f)
        {
            float step = speed * Time.deltaTime;
            trans.position = Vector3.MoveTowards(trans.position, originalPosition, step);
            distance = Vector3.Distance(trans.position, originalPosition);
            yield return null;
        }
        GetComponent<BoxCollider>().enabled = true;
    }

    IEnumerator ShowStars()
    {
        Stars.Play();
        yield return new WaitForSeconds(3f);
        // StopEmitting lets the particles already emitted finish.
        Stars.Stop(false,ParticleSystemStopBehavior.StopEmitting);
    }

    void FixedUpdate()
    {
        if (Gizmo == gizmo.Ball)
        {
            // Acceleration mode applies the same downward pull whatever the mass.
            rigid.AddForce(Vector3.down * extraGravity, ForceMode.Acceleration);
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        if (Gizmo == gizmo.Ball)
        {
            if (timeSincePlayed > .15)
            {
                
                if (PlayerPrefs.GetInt(Constants.SOUND) == 1){
                    _audioSource.pitch = Random.Range(.85f, 1.15f);
                    // Volume is 1.1 raised to the speed, divided by 10, and clamped to the range
                    // 0.2 to 0.8. A speed of 0 gives 0.1, which is raised to 0.2. A speed of 10
                    // gives about 0.26. A speed of 25 gives about 1.08, which is cut to 0.8.
                    _audioSource.volume = (float) System.Math.Pow(volumeLevel, rigid.velocity.magnitude)/10;
                    if (_audioSource.volume > .8)
                        _audioSource.volume = .8f;
                    if (_audioSource.volume < 0.2)
                        _audioSource.volume = .2f;
                    _audioSource.PlayOneShot(AudioManager.instance.ballHit);
                }
                timeSincePlayed = 0;
                // Random.Range(0, 40) yields 0 to 39, so each counted hit has a 1 in 40 chance of
                // granting a coin and one XP.
                if (Random.Range(0, 40) == 7) {
                    Wallet.instance.IncreaseCoins(1,gameObject.transform);
                    XpLevel.instance.IncreaseXpValue(1);
                }
            }
        }
    }
}
