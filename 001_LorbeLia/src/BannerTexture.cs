/*
 * Loads a banner texture from Resources when enabled, choosing the challenge, boss or default
 * banner by the current stage's type. It unloads the texture when disabled so the asset does not
 * stay in memory.
 */
using UnityEngine;

public class BannerTexture : MonoBehaviour {

	[SerializeField] UITexture uiTexture;

	void Reset() {
		uiTexture = GetComponent<UITexture>();
	}

	void OnEnable () {
		if(!PausableSingleton<Stage>.HasInstance()) return;

		string key = "BackgroundTextures/";

		switch(PausableSingleton<Stage>.Instance.Current.StageType) {
			case StageDesc.Type.Challenge: {
				key += "BannerChallenge";
				break;
			}
			case StageDesc.Type.Boss: {
				key += "BannerBoss";
				break;
			}
			default: {
				key += "Banner";
				break;
			}
		}

		Texture texture = (Texture)Resources.Load(key);
		// A missing texture is logged but still assigned, which leaves the widget with no texture.
		if(texture == null) {
			Log.Error("Resources", ErrorCode.ResourceNotFound, "Texture not found in resources on " + key + ".", key, this.gameObject);
		}

		uiTexture.mainTexture = texture;
	}

	void OnDisable () {
		if(uiTexture == null) return;

		Texture t = uiTexture.mainTexture;
		if(t != null) {
			Resources.UnloadAsset(t);
		}
		
		uiTexture.mainTexture = null;
	}
}
