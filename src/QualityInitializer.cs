/*
 * Turns device detection into a Unity quality level: getDeviceQuality asks the Android chooser,
 * and applyQualityIfDifferent calls QualitySettings.SetQualityLevel only when the level actually
 * changes.
 */
using UnityEngine;

public class QualityInitializer : MonoBehaviour
{
  public QualityIOSSettings iosSettings;
  public QualityAndroidSettings androidSettings;

  public int defaultQuality;
  public int qualityMaxLevel = 2;

  public int getDeviceQuality()
  {
    return androidSettings.AutoChooseQualityLevel(qualityMaxLevel);
  }

  public void applyQuality(int qual)
  {
    QualitySettings.SetQualityLevel(qual);
  }

  public void applyQualityIfDifferent(int qual)
  {
    int currQual = QualitySettings.GetQualityLevel();
    if (currQual != qual)
    {
      applyQuality(qual);
    }
  }

}
