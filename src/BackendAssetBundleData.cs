/*
 * Inspector-set component holding a speed-test flag, a test name and URLs.
 */
using UnityEngine;
using System.Collections.Generic;

public class BackendAssetBundleData : MonoBehaviour {
    public bool isTestingDownloadSpeed;
    public string downloadSpeedTestName = "";
    public List<string> urls;
    
}
