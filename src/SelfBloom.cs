using UnityEngine;

/// <summary>
/// Bloom on the main camera: the bright parts of the image are cut out at a smaller size, blurred
/// and added back. downSample is how many times smaller: PlayerCtl sets 2 normally and 8 for the
/// third combo tier, which spreads the glow wider. The screens switch the whole effect off while
/// they show.
/// </summary>
public class SelfBloom : SelfPostEffectBase
{
	public int downSample = 2;
	public float luminanceThreshold = 0.6f;
	public float bloomIntensity = 1f;

	void OnRenderImage(RenderTexture src, RenderTexture dest)
	{
		// Without its shader the image passes through unchanged.
		if(_Material == null)
		{
			Graphics.Blit(src, dest);
			return;
		}

		int rtW = src.width / downSample;
		int rtH = src.height / downSample;
		RenderTexture bright = RenderTexture.GetTemporary(rtW, rtH, 0);
		RenderTexture blur = RenderTexture.GetTemporary(rtW, rtH, 0);

		//pass 0: bright parts, pass 1: blur, pass 2: image + glow
		_Material.SetFloat("_LuminanceThreshold", luminanceThreshold);
		Graphics.Blit(src, bright, _Material, 0);
		Graphics.Blit(bright, blur, _Material, 1);

		_Material.SetFloat("_Intensity", bloomIntensity);
		_Material.SetTexture("_Bloom", blur);
		Graphics.Blit(src, dest, _Material, 2);

		RenderTexture.ReleaseTemporary(bright);
		RenderTexture.ReleaseTemporary(blur);
	}
}
