/*
 * Serializable pairing of a banner's panel animation with its texture.
 */
using UnityEngine;


[System.Serializable]
public class BannerAnchors {
	public PanelAnimationInfo bannerAnimation;
	public UITexture bannerTexture;
}
