/*
 * Captures a PNG when ScreenShotKey (F12 by default) is pressed, saving it to a Screenshots folder
 * under the working directory and creating that folder if needed.
 */
using System;
using System.IO;
using UnityEngine;

[AddComponentMenu("Utils/TakeScreenshot")]
class TakeScreenshot : MonoBehaviour {
	public KeyCode ScreenShotKey = KeyCode.F12;
	public readonly String ssPath = Directory.GetCurrentDirectory()+"/Screenshots";

	public void LateUpdate() {
		if (Input.GetKeyDown(ScreenShotKey)) {
			bool dirExist = Directory.Exists(ssPath);
			if (!dirExist) Directory.CreateDirectory(ssPath);
            String FileName = string.Empty;
			// A millisecond timestamp gives repeated presses distinct file names.
			FileName = ssPath + "/Screenshot " + string.Format("{0:yyyy.MM.dd HH.mm.ss.fff}", DateTime.Now) + ".png";
			Application.CaptureScreenshot(FileName);
			Debug.LogWarning("Screenshot saved as "+FileName);
		}
	}
}
