/*
 * Stores the current quality level, maps it to a target frame rate, and reports effects as
 * disabled only at Low.
 */
using UnityEngine;
using PelbeLor.Library;

public class QualityManager : PelbeLor.Library.TMonoSingleton<QualityManager>
{
	public Quality currentQuality;

    public override void Destroy()
	{
	}

	public override void Initialize()
	{
		// Only records High; the frame rate is not changed until ApplyFramerate is called.
		currentQuality = Quality.High;
    }

	/// <summary>
	/// With no argument this applies Default at 45 fps; a value not listed in the switch is stored
	/// but leaves Application.targetFrameRate unchanged.
	/// </summary>
	public void ApplyFramerate(Quality quality = Quality.Default)
	{
		currentQuality = quality;
		switch(currentQuality)
		{
			case Quality.Default:
			{
				Application.targetFrameRate = 45;
			}
			break;
			case Quality.Low:
			{
				Application.targetFrameRate = 30;
			}
			break;
			case Quality.High:
			{
				Application.targetFrameRate = 60;
			}
			break;
		}
	}

	/// <summary>
	/// Records the level without touching the frame rate.
	/// </summary>
	public void ApplyQuality(Quality quality = Quality.Default)
	{
		currentQuality = quality;
	}

	public bool IsEffectOn()
	{
		if (currentQuality == Quality.Low)
		{
			return false;
		}
		return true;
	}
}
