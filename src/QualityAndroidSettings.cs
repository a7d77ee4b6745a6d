/*
 * Picks quality tier 0, 1 or 2 from the screen resolution; in the two upper bands, screens at
 * least 6.7 inches diagonal get one tier less.
 */
using UnityEngine;

public class QualityAndroidSettings : MonoBehaviour
{
  public float[] qualityLevelMultiplier = {5.0f, 30f, 80f, 130f, 200, 320};

  public int AutoChooseQualityLevel(int maxLevel)
  {
    int qual = 0;
    Resolution res = Screen.currentResolution;

    // Either dimension counts: on a phone, 1920x1080 gives 2, 1280x720 gives 1 and 800x480 gives
    // 0.
    if (res.height >= 1700 || res.width >= 1700)
    {
      if (IsTablet())
      {
        qual = 1;
      }
      else
      {
        qual = 2;
      }
    }
    else if (res.height >= 1150 || res.width >= 1150)
    {
      if(IsTablet()){
        qual = 0;
      }else{
        qual = 1;
      }
    }
    else
    {
      qual = 0;
    }

    return qual;
  }

  private bool IsTablet()
  {
    float width = Screen.width / Screen.dpi;
    float height = Screen.height / Screen.dpi;
    double diagonal = Mathf.Sqrt( Mathf.Pow(width, 2f) + Mathf.Pow(height, 2f));

    if (diagonal >= 6.7f)
    {
      return true;
    }
    else
    {
      return false;
    }
  }
}
