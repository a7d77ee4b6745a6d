/*
 * Draws one IMGUI button that asks the singleton to show an ad.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class StartExample : MonoBehaviour
{
   private void OnGUI()
   {
       if(GUI.Button(new Rect(400, 200, 150, 50), "show ad"))
       {
           AdvancedAds.Instance.showAd();
       }   
   }
}
