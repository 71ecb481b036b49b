using System.Collections.Generic;
using UnityEngine;

public class TextureAnimator : MonoBehaviour {

	[SerializeField]
	private string materialName = string.Empty;

	[SerializeField]
	private List<Texture> textures;

	[SerializeField]
	private float textureChangeDelay = 1f;

	[SerializeField]
	private float textureChangeRate = 1f;

	/// <summary>
	/// The material.
	/// </summary>
	private Material material;

	/// <summary>
	/// The index.
	/// </summary>
	private int index = 0;

	[SerializeField]
	private bool rotateTexture;

	[SerializeField]
	private float xRotateSpeed = 3f;

	[SerializeField]
	private float yRotateSpeed = 3f;

	private float xOffset = 0f;

	private float yOffset = 0f;

	private float alpha = 0f;

	/// <summary>
	/// The square distance from player to trigger animation.
	/// </summary>
	private float triggerSqrDistance = 1000f;

	private PlayerController playerController;


	// Use this for initialization
	void Start () {
		playerController =  GameObject.FindGameObjectWithTag(PlayerController.TAG).GetComponent<PlayerController>();
		Renderer renderer = GetComponent<Renderer>();
		foreach (Material m in renderer.materials)
		{
			// when you create textures for the same model they will have name "materialName (Instance)"
			if (m.name == materialName || m.name == materialName + " (Instance)")
			{
				material = m;
				break;
			}
		}

		if (material != null)
		{
			if (textures.Count > 0) 
			{
				// Update material texture repeatedly after the configured delay.
				InvokeRepeating("ChangeTexture",textureChangeDelay,textureChangeRate);
			} 

			// If material has color property then change alpha to 0.
			if (material.HasProperty("_Color")) 
			{
				Color c = material.color;
				c.a = 0;
				material.color = c;
			}
		}

	}

	/// <summary>
	/// Changes the texture.
	/// </summary>
	private void ChangeTexture()
	{
		if (Mathf.Abs((playerController.transform.position - transform.position).sqrMagnitude) > triggerSqrDistance ) 
		{
			return;
		}

		material.mainTexture = textures[index];
		index++;
		if (index >= textures.Count) {
			index = 0;
		}
	}

	void Update () 
	{
		if (material == null || Mathf.Abs((playerController.transform.position - transform.position).sqrMagnitude) > triggerSqrDistance ) 
		{
			return;
		}

		if (rotateTexture) {
			material.SetTextureOffset ("_MainTex", new Vector2 (xOffset, yOffset));
			xOffset += Time.deltaTime * xRotateSpeed;
			yOffset += Time.deltaTime * yRotateSpeed;
		}

		if (material.HasProperty("_Color")) {
			Color c = material.color;
			alpha += 0.5f * Time.deltaTime;
			c.a = alpha;
			material.color = c;
		}
	}

	void OnEnable () {
		alpha = 0;
	}
}
