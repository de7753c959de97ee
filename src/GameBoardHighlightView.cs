/*
 * Draws a highlight on the board by moving a copy of a trail renderer from one point to another
 * each time a highlight request event arrives. Each request gets its own trail instance, sized for
 * the screen orientation and tinted with the requested color at half alpha. Several highlights can
 * therefore run at once.
 */
using System;
using Renrevel.Events;
using UnityEngine;

namespace Renrevel
{
	public class GameBoardHighlightView : IView
	{
		#region Unity - Editor exposed references
		[SerializeField]
		TrailRenderer unitHighlighter;
		[SerializeField]
		string unitHighlighterSortingLayer;
		[SerializeField]
		RectTransform boardRect;
		#endregion

		#region Private fields
		/// <summary>
		/// Portrait orientation uses the thinner trail.
		/// </summary>
		float trailWidthLandscape = 0.15f;
		float trailWidthPortrait = 0.10f;
		#endregion

		#region Unity API

		void Start ()
		{
			unitHighlighter.sortingLayerName = unitHighlighterSortingLayer;
		}

		void OnEnable ()
		{
			EventManager.Subscribe<RequestHighlightBoardUnitEvent> (OnHighLightRequested);
		}

		void OnDisable ()
		{
			EventManager.Unsubscribe<RequestHighlightBoardUnitEvent> (OnHighLightRequested);
		}

		#endregion

		#region IView Impl

		protected override void OnUIElementClicked (int elementID, int elementValue)
		{
			//no Op
		}

		#endregion

		#region Private API

		void OnHighLightRequested (RequestHighlightBoardUnitEvent evt)
		{
			bool isPortaitOrientation = Screen.orientation == ScreenOrientation.Portrait || Screen.orientation == ScreenOrientation.PortraitUpsideDown;

			unitHighlighter.startWidth = isPortaitOrientation ? trailWidthPortrait : trailWidthLandscape;
			unitHighlighter.endWidth = isPortaitOrientation ? trailWidthPortrait : trailWidthLandscape;

			evt.Color.a = 0.5f;

			StartCoroutine (HighlighNodeConflict (evt.From, evt.To, evt.Color));
		}
			
		System.Collections.IEnumerator HighlighNodeConflict (Vector3 from, Vector3 to, Color color)
		{
			// Parenting under the board rect with worldPositionStays false makes from and to local
			// board coordinates.
			TrailRenderer tr = GameObject.Instantiate (unitHighlighter, boardRect.transform, false);
			tr.Clear ();

			// The copy removes itself once its trail has faded after it stops moving.
			tr.autodestruct = true;

			tr.colorGradient = new Gradient ()
			{
				alphaKeys = new GradientAlphaKey[] {
						new GradientAlphaKey (color.a, 0.0f),
						new GradientAlphaKey (color.a, 1.0f),
					},
				colorKeys = new GradientColorKey[] {
						new GradientColorKey (color, 0.0f),
						new GradientColorKey (color, 1.0f)
					}
			};

			// Duration grows with distance: a 500-unit move lasts 0.05 seconds.
			float time = Vector3.Distance (from, to) / 10000.0f;

			Stopwatch sw = new Stopwatch (time);

			while (!sw.Expired)
			{
				tr.transform.localPosition = Vector3.Lerp (from, to, sw.Progress);
				yield return null;
			}
			// Snaps to the end point because the last frame's progress may stop short of 1.
			tr.transform.localPosition = to;
		}

		#endregion
	}
}
