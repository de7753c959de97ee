/*
 * Builds a shareable screenshot. It fills a collage with a time string and a badge matching the
 * current language, then renders the UI camera into a temporary render texture. It reads the
 * pixels back, halves the image, and writes it as a PNG under the persistent data path, returning
 * both the texture and the path. Separately, it listens for the units board texture event and
 * keeps its own copy of that texture in a raw image, so the collage shows the current board when
 * it is captured.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Renrevel.Events;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using System.Linq;
using Renrevel.Locale;

namespace Renrevel
{
	public class CaptureScreenshotView : IView
	{
		[System.Serializable]
		public class LocalizedBadge
		{
			public Sprite Badge;
			public Language Language;
		}

		#region Unity - Editor exposed references

		[SerializeField]
		Text timeText;
		[SerializeField]
		RawImage unitTexture;
		[SerializeField]
		GameObject screenshotCollage;
		[SerializeField]
		Image badgeImage;
		[SerializeField]
		LocalizedBadge[] badges;

		#endregion

		#region Public API

		void OnEnable ()
		{
			EventManager.Subscribe<GameBoardTextureReadyEvent<GameBoardUnitsView>> (OnBoardTextureReady);
		}

		void OnDisable ()
		{
			EventManager.Unsubscribe<GameBoardTextureReadyEvent<GameBoardUnitsView>> (OnBoardTextureReady);
		}

		/// <summary>
		/// The collage and UI camera are switched on only for the render and switched off again
		/// before returning. The halved texture handed back through tex is not destroyed here.
		/// </summary>
		public void CreateScreenshot (string time, out Texture tex, out string filePath)
		{
			Analytics.CustomEvent("CreateScreenshot", new Dictionary<string, object>
				{
					{ "Language", Settings.Language.ToString() }
				}
			);

			timeText.text = time;

			// Picks the badge whose Language enum name matches the current language setting
			// string.
			var locBadge = badges.FirstOrDefault (b => b.Language.ToString () == Settings.Language);

			badgeImage.sprite = locBadge.Badge;

			screenshotCollage.SetActive (true);
			UICamera.enabled = true;


			RenderTexture rt = new RenderTexture (Screen.width, Screen.height, 0);
			UICamera.targetTexture = rt;

			// ReadPixels copies from the active render texture, so it must be set before Render
			// and ReadPixels and reset to null afterwards.
			RenderTexture.active = rt;
			UICamera.Render ();

			Texture2D tex2D = new Texture2D (Screen.width, Screen.height, TextureFormat.RGB24, false);
			tex2D.ReadPixels (new Rect (0, 0, Screen.width, Screen.height), 0, 0);
			tex2D.Apply ();
			RenderTexture.active = null;

			rt.Release ();
			Destroy (rt);

			UICamera.targetTexture = null;
			UICamera.enabled = false;
			screenshotCollage.SetActive (false);

			// Integer halving: a 1080 x 1920 screen gives 540 x 960, and odd sizes round down.
			int targetWidth = tex2D.width / 2;
			int targetHeight = tex2D.height / 2;

			Texture2D fullSize = tex2D;
			tex2D = ScaleScreenshot(tex2D, targetWidth, targetHeight);
			Destroy (fullSize);

			byte[] bytes = tex2D.EncodeToPNG ();

			// The file name is local time to the second, so two captures within the same second
			// share one path.
			filePath = System.IO.Path.Combine (Application.persistentDataPath, DateTime.Now.ToString ("yyyyMMddHHmmss") + ".png");

			tex = tex2D;
			System.IO.File.WriteAllBytes (filePath, bytes);
		}

		Texture2D ScaleScreenshot(Texture2D source, int targetWidth, int targetHeight)
		{
			Texture2D result = new Texture2D(targetWidth, targetHeight, source.format, true);

			// Only the array length matters here; the loop below overwrites every entry.
			var srcPixels = result.GetPixels(0);

			// Both factors cancel to 1 / targetWidth (and 1 / targetHeight below), the normalized
			// step between output pixels.
			float incX = (1.0f / (float)source.width) * ((float)source.width / (float)targetWidth);
			float incY = (1.0f / (float)source.height) * ((float)source.height / (float)targetHeight);

			for (int px = 0; px < srcPixels.Length; px++)
			{
				// px walks the output row by row: the column is px % targetWidth and the row is px
				// / targetWidth. With a 540 x 960 target, px 1081 samples column 1, row 2, at UV
				// (1/540, 2/960).
				srcPixels[px] = source.GetPixelBilinear(incX * ((float)px % targetWidth), incY * Mathf.Floor(px / targetWidth));
			}

			result.SetPixels(srcPixels, 0);
			result.Apply();

			return result;
		}

		#endregion

		#region Private API

		void OnBoardTextureReady (GameBoardTextureReadyEvent<GameBoardUnitsView> evt)
		{
			// Destroys the previous copy before replacing it, so repeated events do not pile up
			// render textures.
			if (unitTexture.texture is RenderTexture) Destroy (unitTexture.texture);
			RenderTexture rt = new RenderTexture (evt.Texture.width, evt.Texture.width, 0);
			Graphics.Blit (evt.Texture, rt);
			unitTexture.texture = rt;
		}

		#endregion

		#region IView Impl

		protected override void OnUIElementClicked (int elementID, int elementValue)
		{

		}

		protected override IEnumerator OpenView (Action callback)
		{
			yield return null;
			if (callback != null)
				callback ();
		}

		protected override IEnumerator CloseView (Action callback)
		{
			yield return null;
			if (callback != null)
				callback ();
		}

		#endregion
	}
}
