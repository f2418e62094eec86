/*
 * Destroys its game object once the 300-frame countdown passes zero.
 */
using UnityEngine;

public class SelfDestruct : MonoBehaviour
{
	private int timer = 300;

	void Start()
	{
	}

	void Update()
	{
		timer--;
		if (timer < 0)
		{
			Destroy(gameObject);
		}
	}
}
