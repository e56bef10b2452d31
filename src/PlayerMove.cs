/*
 * Moves the player's rigidbody from the axis input, relative to the yaw-only orientation
 * transform. MoveUpdate, called each frame, checks ground contact, sets damping and gravity, and
 * computes moveDir. MoveFixedUpdate then applies moveDir as force at the physics rate, so moveDir
 * is the state passed between the two. While the player is grounded on a slope, gravity is
 * switched off and movement follows the slope surface.
 */
using UnityEngine;

namespace SuspiriaProfundis
{
    public class PlayerMove : MonoBehaviour
    {
        [SerializeField] private LayerMask ground;

        [SerializeField] private Rigidbody rb;
        [SerializeField] private Transform orientation;
        [SerializeField] private Transform feet;

        [Header("Speed Settings")]
        [SerializeField] private float playerSpeed;

        [Header("Damping Settings")]
        [SerializeField] private float groundDamping;
        [SerializeField] private float airDamping;


        private bool useGravity;


        private InputManager input;
        private RaycastHit slopeHit;
        private Vector3 moveDir;

        private bool grounded;
        private bool onSlope;

        public void MoveStartup(InputManager nInput, bool nUseGravity)
        {
            input = nInput;
            rb.linearDamping = groundDamping;
            useGravity = nUseGravity;
            rb.useGravity = useGravity;
        }
        public void MoveUpdate()
        {
            GetGrounded();
            SetDamping();

            if (grounded)
            {
                // Physics.gravity is global, so these assignments change gravity for every
                // rigidbody in the scene, not just the player.
                Physics.gravity = (Vector3.down * 9.81f);

                GetSlope();
                GravityControl();
               
            }
            else
            {
                onSlope = false;
                if (useGravity)
                    rb.useGravity= true;
                // In the air, gravity rises to 150 downward, so the player drops much faster than
                // under the grounded value of 9.81.
                Physics.gravity = (Vector3.down * 150);
            }
                
           
            GetMoveDir();
        }

        public void GetGrounded()
        {
            // A sphere of radius 0.3 at the feet, tested against the ground layers, decides
            // grounded.
            grounded = Physics.CheckSphere(feet.position, .3f, ground);
        }

        public void SetDamping()
        {
            if(grounded)
                rb.linearDamping = groundDamping;
            else
                rb.linearDamping= airDamping;
        }

        public void MoveFixedUpdate()
        {
            Vector3 moveForce = moveDir * playerSpeed;
            
            if(Input.GetKey(KeyCode.LeftShift))
            {
                // Holding left shift triples the force; for example, a speed of 10 becomes 30.
                moveForce *= 3;
            }
            // Acceleration mode ignores the rigidbody's mass.
            rb.AddForce(moveForce, ForceMode.Acceleration);
        }

        private void GetSlope()
        {
            if (Physics.Raycast(transform.position, Vector3.down, out slopeHit, 1.5f, ground))
            {
                // Any ground normal within 1.5 units below that is not exactly straight up counts
                // as a slope.
                onSlope= slopeHit.normal != Vector3.up ;
            }
            else
            {
                onSlope = false;
            }
        }

        private void GravityControl()
        {
            // Turning gravity off on slopes keeps the player from sliding. Nothing changes if the
            // player was started without gravity.
            if(useGravity)
                rb.useGravity = !onSlope;
        }

        private void GetMoveDir()
        {
            Vector3 moveDirHori = orientation.right * input.horiAxis;
            Vector3 moveDirVerti = orientation.forward * input.vertiAxis;
            // Normalizing keeps diagonal input, such as W and D together, at the same speed as a
            // single key.
            moveDir = (moveDirHori + moveDirVerti).normalized;

            if (onSlope)
            {
                // Projecting onto the slope plane points the force along the surface instead of
                // into it.
                moveDir = Vector3.ProjectOnPlane(moveDir, slopeHit.normal);
            }
        }
    }
}
