/*
 * Fades the GUIText and GUITexture on this object: Start makes each one found transparent black,
 * Restart snaps it back to its initial colour at full alpha, and Update then lowers alpha each
 * frame.
 */
using UnityEngine;

public class FadeOut : MonoBehaviour
{
	private Color initialTextColor;
	private Color initialTextureColor;
	private bool isText = false;
	private bool isTexture = false;

	void Start()
	{
		if (GetComponent<GUIText>())
		{
			initialTextColor = GetComponent<GUIText>().color;
			isText = true;
			GetComponent<GUIText>().color = new Color(0f, 0f, 0f, 0f);
		}

		if (GetComponent<GUITexture>())
		{
			initialTextureColor = GetComponent<GUITexture>().color;
			isTexture = true;
			GetComponent<GUITexture>().color = new Color(0f, 0f, 0f, 0f);
		}
	}

	void Update()
	{
		if (isText)
		{
			// Alpha drops 0.005 per frame, so from 1 it takes about 196 frames to reach the 0.02
			// floor; after Start alone alpha is 0, so nothing fades until Restart.
			if (GetComponent<GUIText>().color.a > 0.02f)
				 GetComponent<GUIText>().color = new Vector4(initialTextColor.r, initialTextColor.g, initialTextColor.b, GetComponent<GUIText>().color.a - 0.005f);
		}

		if (isTexture)
		{
			if (GetComponent<GUITexture>().color.a > 0.02f)
				 GetComponent<GUITexture>().color = new Vector4(initialTextureColor.r, initialTextureColor.g, initialTextureColor.b, GetComponent<GUITexture>().color.a - 0.005f);
		}
			
	}

	public void Restart()
	{
		if (isText)
			GetComponent<GUIText>().color = new Vector4(initialTextColor.r, initialTextColor.g, initialTextColor.b, 1f);
		if (isTexture)
			GetComponent<GUITexture>().color = new Vector4(initialTextureColor.r, initialTextureColor.g, initialTextureColor.b, 1f);
	}
}
