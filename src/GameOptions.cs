/*
 * Holds the game's option values as static ints, and each setter also saves the value to
 * PlayerPrefs under the property's name. Initialize loads only BGM and Shadow, both defaulting to
 * 1, and only on its first call, through wasInitialized. GameFrameRate, ImageQuality and
 * SoundEffect are saved but not loaded here, so they start at 0.
 */
using UnityEngine;

public class GameOptions : MonoBehaviour {
	private static bool wasInitialized;
	
	private static int _gameFrameRate;
	public static int GameFrameRate {
		get {
			return _gameFrameRate;
		}
		set {
			_gameFrameRate = value;
			PlayerPrefs.SetInt("GameFrameRate", _gameFrameRate);
		}
	}

	private static int _imageQuality;
	public static int ImageQuality {
		get {
			return _imageQuality;
		}
		set {
			_imageQuality = value;
			PlayerPrefs.SetInt("ImageQuality", _imageQuality);
		}
	}

	private static int _bgm;
	public static int BGM {
		get {
			return _bgm;
		}
		set {
			_bgm = value;
			PlayerPrefs.SetInt("BGM", _bgm);
		}
	}

	private static int _soundEffect;
	public static int SoundEffect {
		get {
			return _soundEffect;
		}
		set {
			_soundEffect = value;
			PlayerPrefs.SetInt("SoundEffect", _soundEffect);
		}
	}

	private static int _shadow;
	public static int Shadow {
		get {
			return _shadow;
		}
		set {
			_shadow = value;
			PlayerPrefs.SetInt("Shadow", _shadow);
		}
	}
	
	public static void Initialize() {
		if (!wasInitialized) {
			wasInitialized = true;
			_bgm = PlayerPrefs.GetInt("BGM", 1);
			_shadow = PlayerPrefs.GetInt("Shadow", 1);
		}
	}
}
