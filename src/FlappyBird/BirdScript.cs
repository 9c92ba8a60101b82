using UnityEngine;
using UnityEngine.UI;

namespace FlappyBird
{
    public class BirdScript : MonoBehaviour
    {
        public float upForce;                   //..the bird object will jump with this amount of force.
        public float forwardSpeed;              //...the bird object will move forward .
        public bool isDead = false;             //...to determine when the bird is dead.
        public RuntimeAnimatorController[] birdAnims;

        private Animator anim;                  //..reference to the Animator component.
        private bool flap = false;              //..if the mouse is clicked, it becomes true.

        // Use this for initialization
        void Start()
        {
            anim = GetComponent<Animator>();

            // The saved bird index is 1-based, so it is shifted down by one.
            anim.runtimeAnimatorController = birdAnims[PlayerPrefsManager.FlappyBirdPrefs.LoadCurrentBird()-1];

            // Forward speed is set only once here. Flaps below keep this x velocity.
            GetComponent<Rigidbody2D>().velocity = new Vector2(forwardSpeed, 0);
        }

        // Update is called once per frame
        void Update()
        {
            // checking if the bird is dead or not
            if (isDead)
            {
                return;
            }

            // listening for the key or mouse input
            if (Input.GetButtonDown("Submit") || Input.GetMouseButtonDown(0) || Input.GetKeyDown ((KeyCode)10) || Input.GetButtonDown("Fire1"))
            {
                flap = true;
            }

            transform.localRotation = Quaternion.identity;
        }
        // Callback for physics
        void FixedUpdate()
        {
            // making the bird object to jump forward if the player hits the key
            if (flap == true)
            {
                flap = false;
                anim.SetTrigger("Flap");
                // Vertical speed is zeroed before the push, so every flap rises the same amount
                // however fast the bird was falling.
                GetComponent<Rigidbody2D>().velocity = new Vector2(GetComponent<Rigidbody2D>().velocity.x, 0);
                GetComponent<Rigidbody2D>().AddForce(new Vector2(0, upForce));

                Singleton<AudioManager>.Instance.PlayJump();
            }
            //checking if the bird is reaching the bottom of map
			if (transform.localPosition.y < -7f) {
				GetComponent<Rigidbody2D>().isKinematic = true;
			}
        }
        // Callback for the collision
        void OnCollisionEnter2D(Collision2D other)
        {
            // Touching the collider named "top" does not kill the bird, and a dead bird dies once.
            if (other.collider.name == "top" || isDead)
            {
                return;
            }
            // setting the status to isDead
            isDead = true;
            // setting the trigger to play the Die animation
            anim.SetTrigger("Die");
            // game manager is executing game over
            GameControlScript.current.BirdDied();

            Singleton<AudioManager>.Instance.PlayHit();
        }
    }
}
