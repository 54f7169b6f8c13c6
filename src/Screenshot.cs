/*
 * A persistent developer hotkey tool for numbered PNG screenshots and game speed. Start keeps one
 * copy across scene loads and restores the next file number from PlayerPrefs. Update handles the
 * capture keys: S saves a screen capture into a folder named after the chosen resolution, R and D
 * step the counter down or up, and Z renders the main camera off-screen to a file. Every counter
 * change is saved to PlayerPrefs. LateUpdate applies whole-number time scale steps every frame.
 */
using System;
using System.IO;
using UnityEngine;

public class Screenshot : MonoBehaviour
{
	public enum Device
	{
		_480x800_Tall,
		_800x480_Wide,
		_720x1280_Tall,
		_1280x720_Wide,
		_1080x1920_Tall,
		_1920x1080_Wide,
		_1600x2560_Tall,
		_2560x1600_Wide,
		_3_5_IPhone_Tall,
		_3_5_IPhone_Wide,
		_4_IPhone_Tall,
		_4_IPhone_Wide,
		_4_7_IPhone_Tall,
		_4_7_IPhone_Wide,
		_5_5_IPhone_Tall,
		_5_5_IPhone_Wide,
		_IPadPro_Tall,
		_IPadPro_Wide,
		Custom
	}

	private static Screenshot instance;

	private string folderPath;

	public Screenshot.Device Resolution;

	public int startNumber = 1;

	private int timescale = 1;

	private void Start()
	{
		// The first copy renames itself, becomes the singleton and survives scene loads; any later
		// copy destroys itself.
		if (Screenshot.instance == null)
		{
			base.gameObject.name = "Screenshoot";
			Screenshot.instance = this;
			UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
		}
		else
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
		// The saved value replaces the Inspector's startNumber once something was saved.
		this.startNumber = PlayerPrefs.GetInt("StartNumberzaScreenshotove", this.startNumber);
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.S))
		{
			// Drops the last six characters of Application.dataPath and adds a subfolder named
			// after the enum without its leading underscore, so _720x1280_Tall gives
			// "Screenshots/720x1280_Tall/" and Custom gives "Screenshots/Custom/".
			this.folderPath = Application.dataPath.Remove(Application.dataPath.Length - 6) + "Screenshots/" + this.Resolution.ToString().TrimStart('_') + "/";
			if (!Directory.Exists(this.folderPath))
			{
				Directory.CreateDirectory(this.folderPath);
			}
			ScreenCapture.CaptureScreenshot(this.folderPath + this.startNumber + ".png");
			Debug.Log("Captured Screenshot: " + this.startNumber);
			this.startNumber++;
			PlayerPrefs.SetInt("StartNumberzaScreenshotove", this.startNumber);
		}
		else if (Input.GetKeyDown(KeyCode.R))
		{
			// Stops at 1 so R never takes the counter below 1; the next S press then
			// overwrites that number's file.
			if (this.startNumber > 1)
			{
				this.startNumber--;
			}
			Debug.Log("Recapture Screenshot: " + this.startNumber);
			PlayerPrefs.SetInt("StartNumberzaScreenshotove", this.startNumber);
		}
		else if (Input.GetKeyDown(KeyCode.D))
		{
			this.startNumber++;
			Debug.Log("Ready to capture screenshot: " + this.startNumber);
			PlayerPrefs.SetInt("StartNumberzaScreenshotove", this.startNumber);
		}
		else if (Input.GetKeyDown(KeyCode.Z))
		{
			// Z increments before saving, unlike S, so with the counter at 4 the file
			// is "5.png". The name is relative and ignores folderPath.
			this.startNumber++;
			UnityEngine.Object.Destroy(Screenshot.SaveScreenshotToFile(this.startNumber + ".png"));
			PlayerPrefs.SetInt("StartNumberzaScreenshotove", this.startNumber);
		}
	}

	private void LateUpdate()
	{
		if (Input.GetKeyDown("="))
		{
			this.timescale++;
			Debug.Log("Time Scale is: " + this.timescale.ToString());
		}
		// The time scale stops at 0, since the engine takes no negative scale.
		if (Input.GetKeyDown("-") && this.timescale > 0)
		{
			this.timescale--;
			Debug.Log("Time Scale is: " + this.timescale.ToString());
		}
		// Set every frame, so the hotkeys override any time scale set elsewhere; each press moves
		// it by a whole step, for example 1 to 2.
		Time.timeScale = this.timescale;
	}

	public static Texture2D TakeScreenShot()
	{
		return Screenshot.ScreenshotTaker();
	}

	private static Texture2D ScreenshotTaker()
	{
		// The size is fixed at 720x1280, whatever Resolution is set to.
		int width = 720;
		int height = 1280;
		Camera main = Camera.main;
		RenderTexture renderTexture = new RenderTexture(width, height, 32);
		// The camera renders into the texture, then ReadPixels copies from RenderTexture.active.
		// Both are cleared afterwards so normal screen rendering resumes, and the RenderTexture is
		// destroyed. The caller owns the returned Texture2D.
		main.targetTexture = renderTexture;
		Texture2D texture2D = new Texture2D(width, height, TextureFormat.RGBA32, false);
		main.Render();
		RenderTexture.active = renderTexture;
		texture2D.ReadPixels(new Rect(0f, 0f, width, height), 0, 0);
		texture2D.Apply();
		main.targetTexture = null;
		RenderTexture.active = null;
		UnityEngine.Object.Destroy(renderTexture);
		return texture2D;
	}

	public static Texture2D SaveScreenshotToFile(string fileName)
	{
		Texture2D texture2D = Screenshot.ScreenshotTaker();
		byte[] bytes = texture2D.EncodeToPNG();
		Debug.Log(fileName);
		File.WriteAllBytes(fileName, bytes);
		return texture2D;
	}
}
