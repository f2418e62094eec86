using UnityEngine;

/// <summary>
/// Simple script that sets flag to have the camera 
/// render a depth texture in forward rendering mode
/// </summary>
[RequireComponent(typeof(Camera))]
public class EnableCameraDepthInForward : MonoBehaviour
{
	void Start()
	{
		Set();
	}

	/// <summary>
	/// Only sets Depth when no mode is set, so an existing mode such as DepthNormals is left alone.
	/// </summary>
	private void Set()
	{
		if (camera.depthTextureMode == DepthTextureMode.None)
		{
			camera.depthTextureMode = DepthTextureMode.Depth;
		}
	}
}
