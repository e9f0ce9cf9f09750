using System;

/// <summary>
/// The graphics quality. The field camera and the background follow it, and again on each change
/// through onQualityChange.
/// </summary>
public static class QualityManager
{
	public static event Action onQualityChange;

	static Quality quality = Quality.High;

	public static Quality Quality
	{
		get
		{
			return quality;
		}
		set
		{
			quality = value;
			if (onQualityChange != null)
			{
				onQualityChange();
			}
		}
	}
}
