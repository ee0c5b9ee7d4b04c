/*
 * Drives a networked player from local input and mirrors its pose to the other copies. On spawn
 * the Rigidbody is cached and the camera is turned off on non-local copies. Each Update on the
 * local player turns mouse input into yaw and clamped pitch. It then builds a velocity from keys,
 * grounding and gravity, and sends the resulting position and rotation through a server RPC into
 * two network variables. Every non-local copy snaps its transform to those variables each frame.
 */
using UnityEngine;
using Unity.Netcode;


namespace Dual
{
    public class PlayerController : NetworkBehaviour
    {
        public GameObject thisCam;
        private Rigidbody rb;
        public float moveSpeed;
        public float mouseSensitivity;
        public GameObject playerObjects;

        /// <summary>
        /// jumping
        /// </summary>
        public float jumpRayDistance;
        public bool isGrounded;
        public float jumpSpeed;
        public float gravity;


        public override void OnNetworkSpawn()
        {
            // The local branch of Update uses rb, so it relies on this having run first.
            rb = gameObject.GetComponent<Rigidbody>();
            if (!IsLocalPlayer)
            {
                thisCam.SetActive(false);
            }
        }

        /// <summary>
        /// Called by the local player every frame; the values are written on the server and then
        /// replicated to every copy.
        /// </summary>
        [ServerRpc]
        void SetTransformServerRpc(Vector3 pos, Quaternion rot)
        {
            serverPos.Value = pos;
            serverRot.Value = rot;
        }

        public NetworkVariable<Vector3> serverPos = new NetworkVariable<Vector3>();
        public NetworkVariable<Quaternion> serverRot = new NetworkVariable<Quaternion>();


        void Start()
        {
        }

        void Update()
        {
            if (IsLocalPlayer)
            {
                if (Input.GetKeyDown(KeyCode.Mouse0))
                {
                    Cursor.lockState = CursorLockMode.Locked;
                }
                else if (Input.GetKeyDown(KeyCode.Escape))
                {
                    Cursor.lockState = CursorLockMode.None;
                }
                transform.Rotate(new Vector3(0f, Input.GetAxis("Mouse X"), 0f) * mouseSensitivity, Space.Self);
                playerObjects.transform.Rotate(new Vector3(0f, 0f, Input.GetAxis("Mouse Y")) * mouseSensitivity, Space.Self);
                // localEulerAngles reports 0 to 360, so tilting past 80 one way lands in the 80 to
                // 180 band and is set to 80. Tilting past 80 the other way, for example to 275,
                // lands in the 180 to 280 band and is set to 280. Both also zero the x and y
                // angles.
                if (playerObjects.transform.localEulerAngles.z > 80f && playerObjects.transform.localEulerAngles.z < 180f)
                {
                    playerObjects.transform.localEulerAngles = new Vector3(0f, 0f, 80f);
                }
                else if (playerObjects.transform.localEulerAngles.z > 180f && playerObjects.transform.localEulerAngles.z < 280f)
                {
                    playerObjects.transform.localEulerAngles = new Vector3(0f, 0f, 280f);
                }
                // Works in local space: x is forward and back, z is sideways, and y keeps the
                // current vertical speed. Keys replace rather than add to speed, and W wins over S
                // and A over D when both are held.
                Vector3 gravityControl = transform.InverseTransformDirection(rb.velocity);
                if (Input.GetKey(KeyCode.W))
                {
                    gravityControl = new Vector3(moveSpeed, gravityControl.y, gravityControl.z);
                }
                else if (Input.GetKey(KeyCode.S))
                {
                    gravityControl = new Vector3(-moveSpeed, gravityControl.y, gravityControl.z);
                }
                else
                {
                    gravityControl = new Vector3(0f, gravityControl.y, gravityControl.z);
                }
                if (Input.GetKey(KeyCode.A))
                {
                    gravityControl = new Vector3(gravityControl.x, gravityControl.y, moveSpeed);
                }
                else if (Input.GetKey(KeyCode.D))
                {
                    gravityControl = new Vector3(gravityControl.x, gravityControl.y, -moveSpeed);
                }
                else
                {
                    gravityControl = new Vector3(gravityControl.x, gravityControl.y, 0f);
                }
                // The ray starts 0.1 above the pivot so that a pivot resting on a surface still
                // casts from outside that collider and hits it.
                if (Physics.Raycast(new Vector3(transform.position.x, transform.position.y + 0.10f, transform.position.z), -transform.up, jumpRayDistance))
                {
                    isGrounded = true;
                }
                else
                {
                    isGrounded = false;
                }
                if (isGrounded == true && Input.GetKeyDown(KeyCode.Space))
                {
                    // Fires only on the frame Space goes down, so holding it adds jumpSpeed once.
                    gravityControl = new Vector3(gravityControl.x, gravityControl.y + jumpSpeed, gravityControl.z);
                }
                // Gravity lowers local vertical speed every frame; for example, gravity 20 at a
                // 0.02 s frame takes 0.4 off.
                gravityControl = new Vector3(gravityControl.x, gravityControl.y - gravity * Time.deltaTime, gravityControl.z);
                rb.velocity = transform.TransformDirection(gravityControl);
                SetTransformServerRpc(transform.position, transform.rotation);
            }
            else
            {
                // There is no interpolation: remote copies jump straight to the last replicated
                // pose.
                transform.position = serverPos.Value;
                transform.rotation = serverRot.Value;
            }
        }
    }
}
