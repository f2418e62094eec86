using UnityEngine;

public class SoundManager : MonoBehaviour
{
	// Sounds for each type of material
	public AudioClip GrassSound;
	public AudioClip WaterSound;
	public AudioClip DirtSound;

	// Status of if the player is on the ground
	private bool onGround = false;

	void Start()
	{
	}

	void Update()
	{
	}

	/// <summary>
	/// Any terrain contact sets the dirt clip, so GrassSound and WaterSound are never chosen here.
	/// </summary>
	void OnCollisionEnter(Collision collisioninfo)
	{
		if (collisioninfo.gameObject.GetComponent<TerrainCollider>())
		{
			// Requires an AudioSource on this object.
			GetComponent<AudioSource>().clip = DirtSound;
		}
	}
}
