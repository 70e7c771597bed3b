/*
 * Lowers the fullscreen resolution on large displays. It stretches a 1280×720 base to the
 * display's aspect ratio and applies the result only when that width is smaller than the native
 * width. The result is kept in static fields, and both being zero means it has not been computed
 * yet.
 */
using UnityEngine;

public class GameResolutionSetting : MonoBehaviour
{
	private static int scaleWidth = 0;
	private static int scaleHeight;

	public static void SetGameResolution()
	{
		if(scaleWidth == 0 && scaleHeight == 0)
		{
 			int screenResolutionWidth = Screen.currentResolution.width;
  			int screenResolutionHeight = Screen.currentResolution.height;
  			
 			int gameResolutionWidth = 1280;
 			int gameResolutionHeight = 720;
  			
  			float gameResolutionAspect = (float)gameResolutionWidth/(float)gameResolutionHeight;
  			float screenResolutionAspect = (float)screenResolutionWidth/(float)screenResolutionHeight;
  			
  			// For example, a 2560×1600 screen (aspect 1.6, narrower than 16:9) keeps width 1280
  			// and gets height floor(1280/1.6) = 800.
  			if(gameResolutionAspect < screenResolutionAspect)
  			{
  				gameResolutionWidth = Mathf.FloorToInt(gameResolutionHeight*screenResolutionAspect);
  			}
  			else if(gameResolutionAspect > screenResolutionAspect)
  			{
  				gameResolutionHeight = Mathf.FloorToInt(gameResolutionWidth/screenResolutionAspect);
  			} 
  			
			float gameAndScreenResolutionScale = (float)gameResolutionWidth/(float)screenResolutionWidth;
			// In that example the scale is 1280/2560 = 0.5, so 1280×800 is stored. If the screen's
			// width is not larger than the computed width, nothing is stored and the next call
			// computes again.
			if(gameAndScreenResolutionScale < 1F)
  			{
  				scaleWidth = gameResolutionWidth;
  				scaleHeight  = gameResolutionHeight;
  			}
		}
  
		if(scaleWidth > 0 && scaleHeight > 0)
		{
			// The width moves to the opposite parity, so 1280 becomes 1281, and the stored field
			// keeps the changed value.
			if(scaleWidth%2 == 0)
			{
				scaleWidth++;
			}
			else
			{
				scaleWidth--;
			}

			Screen.SetResolution(scaleWidth, scaleHeight, true);
		}
	}
}
