/*
 * Drives a rigidbody player from keyboard and gamepad input relative to its yaw, and tracks
 * through the collision callbacks whether it stands on walkable terrain. Update builds a
 * horizontal direction, sets velocity on the ground or adds force in the air, and jumps only while
 * grounded. OnCollisionStay keeps the grounded flag, the footstep audio and the last
 * terrain-touching pose, which GameOver restores when the player hits the object named DeathBox.
 * Triggers named Endgame and River stop input or toggle the GUI object's texture.
 */
using UnityEngine;

public class MovementController : MonoBehaviour
{
    private float fWalkableAngle = 60f;

    public float MoveSpeed = 4f;
    private float JumpSpeed = 5f;
    private float DegreesToRadians;

	private float pi = Mathf.PI;

    private Vector3 movementVector = new Vector3(0f, 0f, 0f);
    private Vector3 projectionVector = new Vector3(0f, 0f, 0f);
    private Vector3 rotationAngle = new Vector3(0, 0, 0);
    private GameObject gui;

    private Vector3 previousPosition;
    private Quaternion previousRotation;

    private bool onGround = true;
    private bool movementKeyDown = false;
    private Vector2 groundVelocity = new Vector2(0f, 0f);
    private Transform tranCurrentGround = null;
    private bool isActive = true;

	void Start()
	{
		// Start must set this before Update runs, because every Sin and Cos call converts the
		// Euler yaw from degrees to radians with it.
		DegreesToRadians = pi / 180;
        gui = GameObject.Find("GUI");        
    }
    
	void Update()
	{
		// These key checks come before the isActive return, so they still work after the Endgame
		// trigger has stopped movement.
		if (Input.GetKey(KeyCode.P))
		{
			Destroy(GameObject.Find("Barrier1"));
			Destroy(GameObject.Find("Barrier2"));
			Destroy(GameObject.Find("Barrier3"));
			Destroy(GameObject.Find("Barrier4"));
			Destroy(GameObject.Find("Barrier5"));
			Destroy(GameObject.Find("Barrier6"));
		}

		if (Input.GetKey(KeyCode.O))
		{
			MoveSpeed = 20f;
		}


		if (isActive == false)
			return;

        projectionVector = new Vector3(0, 0, 0);
        rotationAngle = new Vector3(0, 0, 0);
        movementKeyDown = false;
        // movement key checks
		if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.W))
        {
            movementKeyDown = true;
            if (Input.GetKey(KeyCode.A))
            {
                // For yaw y the forward unit vector is (sin y, 0, cos y), and subtracting 90
                // degrees gives left. At yaw 0, W gives (0,0,1) and A gives (-1,0,0). The vectors
                // are summed without normalising, so W plus A has a length of about 1.41.
                projectionVector += new Vector3(Mathf.Sin(transform.rotation.eulerAngles.y * DegreesToRadians - pi / 2), 0f,
                    Mathf.Cos(transform.rotation.eulerAngles.y * DegreesToRadians - pi / 2));
            }
            if (Input.GetKey(KeyCode.D))
            {
                projectionVector += new Vector3(Mathf.Sin(transform.rotation.eulerAngles.y * DegreesToRadians + pi / 2), 0f,
                    Mathf.Cos(transform.rotation.eulerAngles.y * DegreesToRadians + pi / 2));
            }
			if (Input.GetKey(KeyCode.W))
            {
                projectionVector += new Vector3(Mathf.Sin(transform.rotation.eulerAngles.y * DegreesToRadians), 0f,
                    Mathf.Cos(transform.rotation.eulerAngles.y * DegreesToRadians));
            }
			if (Input.GetKey(KeyCode.S))
            {
                projectionVector -= new Vector3(Mathf.Sin(transform.rotation.eulerAngles.y * DegreesToRadians), 0f,
                    Mathf.Cos(transform.rotation.eulerAngles.y * DegreesToRadians));
            }
        }
        // axis checks
        if (Input.GetAxis("HorizontalLeft") > 0.2)
        {
            movementKeyDown = true;
            // Input past the 0.2 dead zone scales the direction. A HorizontalLeft of 0.5 adds left
            // times -0.5, which is half speed to the right. A value of -0.5 in the other branch
            // subtracts right times 0.5, which moves left.
            projectionVector += new Vector3(Mathf.Sin(transform.rotation.eulerAngles.y * DegreesToRadians - pi / 2), 0f,
                Mathf.Cos(transform.rotation.eulerAngles.y * DegreesToRadians - pi / 2)) * -Input.GetAxis("HorizontalLeft");
        }
        else if (Input.GetAxis("HorizontalLeft") < -0.2)
        {
            movementKeyDown = true;
            projectionVector -= new Vector3(Mathf.Sin(transform.rotation.eulerAngles.y * DegreesToRadians + pi / 2), 0f,
                Mathf.Cos(transform.rotation.eulerAngles.y * DegreesToRadians + pi / 2)) * -Input.GetAxis("HorizontalLeft");
        }
		if (Input.GetAxis("VerticalLeft") > 0.2)
        {
            movementKeyDown = true;
            // Subtracting forward times the negated axis is the same as adding forward times the
            // axis. Both VerticalLeft branches therefore give forward scaled by the signed value:
            // 0.5 moves forward and -0.5 moves backward.
            projectionVector -= new Vector3(Mathf.Sin(transform.rotation.eulerAngles.y * DegreesToRadians), 0f,
                Mathf.Cos(transform.rotation.eulerAngles.y * DegreesToRadians)) * -Input.GetAxis("VerticalLeft");
        }
        else if (Input.GetAxis("VerticalLeft") < -0.2)
        {
            movementKeyDown = true;
            projectionVector -= new Vector3(Mathf.Sin(transform.rotation.eulerAngles.y * DegreesToRadians), 0f,
                Mathf.Cos(transform.rotation.eulerAngles.y * DegreesToRadians)) * -Input.GetAxis("VerticalLeft");
        }
        // set movevector
        if (rigidbody.velocity.magnitude < MoveSpeed)
        {
            // Speed is only adjusted while it is below MoveSpeed. On the ground, horizontal
            // velocity is replaced outright and vertical velocity is kept; in the air, input only
            // adds force.
            if (onGround == true)
            {
                rigidbody.velocity = new Vector3(projectionVector.x * MoveSpeed, rigidbody.velocity.y, projectionVector.z * MoveSpeed);
            }
            else
            {
                rigidbody.AddForce(new Vector3(projectionVector.x * MoveSpeed, 0f, projectionVector.z * MoveSpeed));
            }
        }
        // jump checks
        if (onGround == true)
        {
            if (Input.GetButton("A") || Input.GetKey(KeyCode.Space))
            {
                // A jump overwrites the whole velocity, setting vertical speed to JumpSpeed while
                // keeping the input direction.
                rigidbody.velocity = new Vector3(projectionVector.x * MoveSpeed, JumpSpeed, projectionVector.z * MoveSpeed);
            }
        }
    }

    // check for collision with the death box
    void OnCollisionEnter(Collision collisioninfo)
    {
        if (collisioninfo.gameObject.name == "DeathBox")
        {
            GameOver();
        }
    }
    void OnCollisionStay(Collision collisioninfo)
    {
        // make sure we are only checking for walkable ground
        if (collisioninfo.gameObject.GetComponent<TerrainCollider>())
        {

            // The pose is saved on every frame of terrain contact, so GameOver puts the player
            // back where it last touched terrain.
            previousPosition = transform.position;
            previousRotation = transform.rotation;

            // Each contact overwrites the ground state, so the angle of the last contact decides
            // onGround for this frame.
            foreach (ContactPoint contact in collisioninfo.contacts)
            {
                float fSurfaceAngle = CalculateSurfaceAngle(contact.normal);
                if (IsWalkable(fSurfaceAngle) == true)
                {
                    SetGroundState(true, contact.otherCollider.transform);
                }
                else
                {
                    SetGroundState(false, contact.otherCollider.transform);
                }
            }
        }

        // Footstep audio plays only while grounded, moving and active, and is stopped in every
        // other case.
        if (onGround == true && movementKeyDown == true && isActive == true)
        {
            if (audio.isPlaying == false)
            {
                audio.Play();
            }
        }
        else
        {
            audio.Stop();
        }
    }

    void OnCollisionExit(Collision collisioninfo)
    {
        if (collisioninfo.gameObject.GetComponent<TerrainCollider>())
        {
            onGround = false;
            audio.Stop();
        }

        // Clears the ground state when an exit contact belongs to the stored ground transform.
        foreach (ContactPoint contact in collisioninfo.contacts)
        {
            if (contact.otherCollider.transform == tranCurrentGround)
            {
                SetGroundState(false, null);
            }
        }
    }
    void OnTriggerEnter(Collider colliderinfo)
    {
        if (colliderinfo.gameObject.name == "Endgame")
        {
            // With isActive cleared, Update returns early, which ends input movement and footstep
            // audio.
            isActive = false;
        }
    }
    void OnTriggerStay(Collider colliderinfo)
    {
        if (colliderinfo.gameObject.name == "River")
        {
            gui.GetComponent<GUITexture>().enabled = true;
        }
    }

    void OnTriggerExit(Collider colliderinfo)
    {
        if (colliderinfo.gameObject.name == "River")
        {
            gui.GetComponent<GUITexture>().enabled = false;
        }
    }

    void GameOver()
    {
        // Restarts the fades on the objects named GUIText and GUITexture, then returns to the
        // saved pose with zero velocity.
        GameObject.Find("GUIText").GetComponent<FadeOut>().Restart();
        GameObject.Find("GUITexture").GetComponent<FadeOut>().Restart();
        transform.position = previousPosition;
        transform.rotation = previousRotation;
        rigidbody.velocity = new Vector3(0f, 0f, 0f);
        audio.Stop();
    }

    /// <summary>
    /// A true state stores the given transform; false always clears it, whatever transform is
    /// passed.
    /// </summary>
    void SetGroundState(bool bNewGroundState_, Transform tranNewGround = null)
    {
        if (bNewGroundState_ == true)
        {
            tranCurrentGround = tranNewGround;
        }
        else
        {
            tranCurrentGround = null;
        }
        onGround = bNewGroundState_;
    }

    bool IsWalkable(float fSurfaceAngle_)
    {
        // Surfaces tilted less than 60 degrees count as ground: a flat normal gives 0 and a
        // vertical wall gives 90.
        return (fSurfaceAngle_ < fWalkableAngle);
    }

    float CalculateSurfaceAngle(Vector3 v3SurfaceNormal_)
    {
        return Vector3.Angle(Vector3.up, v3SurfaceNormal_);
    }

}
