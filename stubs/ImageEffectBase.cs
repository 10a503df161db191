// Stand-in for Standard Assets' ImageEffectBase: the shader field, a material made from it, and
// the virtual Start and OnDisable that MulitiplanarBlur overrides. Written from its callers.
using UnityEngine;

public class ImageEffectBase : MonoBehaviour
{
	public Shader shader;
	Material effectMaterial;

	protected virtual void Start()
	{
		if (!SystemInfo.supportsImageEffects || shader == null || !shader.isSupported)
			enabled = false;
	}

	protected Material material
	{
		get
		{
			if (effectMaterial == null)
				effectMaterial = new Material(shader);
			return effectMaterial;
		}
	}

	protected virtual void OnDisable()
	{
		if (effectMaterial != null)
			Destroy(effectMaterial);
	}
}
