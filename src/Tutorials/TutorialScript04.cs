/*
 * Steps that highlight spots anchored to the view's own rectangle instead of board cells. Each
 * OpenAction reads the four world corners of the view's RectTransform and takes index 1, the
 * top-left in Unity's bottom-left, top-left, top-right, bottom-right order. It converts that
 * corner with ConvertToHighlightLocalSpace and adds an offset chosen by orientation. The first
 * step asks for a rectangle with HighlightAngle 0; the next three ask for circles and hide the
 * pointer.
 */
using Renrevel.Locale;
using UnityEngine;

namespace Renrevel.Tutorials
{
    public class TutorialScript04
    {
        public TutorialStep[] Steps = new TutorialStep[]
        {
            new TutorialStep
            {
                TextKey = LocalizationKey.TUT_14,
                TextPosition = new Vector2(0f, 0f),
                OpenAction = view =>
                {
                    // GetWorldCorners fills a caller-supplied array of four, so a new array is
                    // made each time the action runs.
                    var corners = new Vector3[4];
                    view.GetComponent<RectTransform>().GetWorldCorners(corners);
                    // Landscape chooses both offset and size: 450 by 650 at offset (200, -150),
                    // versus a wide 700 by 250 at (225, -75) in portrait.
                    var landscape = view.IsInLandscapeMode;
                    EventManager.Invoke<Events.RequestHighlightRegion>(new Events.RequestHighlightRegion
                    {
                        HighlightIsCircular = false,
                        HighlightPosition = view.ConvertToHighlightLocalSpace(corners[1]),
                        HighlightOffset = landscape ? new Vector2(200f, -150f) : new Vector2(225f, -75f),
                        HighlightSize = landscape ? new Vector2(450f, 650f) : new Vector2(700f, 250f),
                        HighlightAngle = 0
                    });
                }
            },
            new TutorialStep
            {
                TextKey = LocalizationKey.TUT_15,
                TextPosition = new Vector2(0f, 0f),
                OpenAction = view =>
                {
                    // Same anchor as the previous step. The portrait offset (100, -96) is the
                    // first of three circles that share y -96 and step along x to 272 and then
                    // 446.
                    var corners = new Vector3[4];
                    view.GetComponent<RectTransform>().GetWorldCorners(corners);
                    var landscape = view.IsInLandscapeMode;
                    EventManager.Invoke<Events.RequestHighlightRegion>(new Events.RequestHighlightRegion
                    {
                        HighlightIsCircular = true,
                        HighlightPosition = view.ConvertToHighlightLocalSpace(corners[1]),
                        HighlightOffset = landscape ? new Vector2(110f, -115f) : new Vector2(100f, -96f),
                        HighlightSize = landscape ? new Vector2(300f, 300f) : new Vector2(250f, 250f),
                        HidePointer = true
                    });
                }
            },
            new TutorialStep
            {
                TextKey = LocalizationKey.TUT_16,
                TextPosition = new Vector2(0f, 0f),
                OpenAction = view =>
                {
                    var corners = new Vector3[4];
                    view.GetComponent<RectTransform>().GetWorldCorners(corners);
                    // In landscape this circle sits at offset (300, -227.5), between the previous
                    // (110, -115) and the next (110, -335), while in portrait it moves along x to
                    // 272.
                    var landscape = view.IsInLandscapeMode;
                    EventManager.Invoke<Events.RequestHighlightRegion>(new Events.RequestHighlightRegion
                    {
                        HighlightIsCircular = true,
                        HighlightPosition = view.ConvertToHighlightLocalSpace(corners[1]),
                        HighlightOffset = landscape ? new Vector2(300f, -227.5f) : new Vector2(272f, -96f),
                        HighlightSize = landscape ? new Vector2(300f, 300f) : new Vector2(250f, 250f),
                        HidePointer = true
                    });
                }
            },
            new TutorialStep
            {
                TextKey = LocalizationKey.TUT_17,
                TextPosition = new Vector2(0f, 0f),
                OpenAction = view =>
                {
                    var corners = new Vector3[4];
                    view.GetComponent<RectTransform>().GetWorldCorners(corners);
                    // Last circle: landscape returns to x 110 lower down, at -335, and portrait
                    // moves furthest along x, to 446. No step in this script sets
                    // ProceedConditionsSatisfied.
                    var landscape = view.IsInLandscapeMode;
                    EventManager.Invoke<Events.RequestHighlightRegion>(new Events.RequestHighlightRegion
                    {
                        HighlightIsCircular = true,
                        HighlightPosition = view.ConvertToHighlightLocalSpace(corners[1]),
                        HighlightOffset = landscape ? new Vector2(110f, -335f) : new Vector2(446f, -96f),
                        HighlightSize = landscape ? new Vector2(300f, 300f) : new Vector2(250f, 250f),
                        HidePointer = true
                    });
                }
            }
        };
    }
}
