/*
 * Steps built the same way as the earlier script: localized text plus an OpenAction that raises
 * RequestHighlightRegion through EventManager. The first three steps ring cell 9 with a circular
 * highlight, 300 in landscape or 200 in portrait, and change only the text. A reused TUT_06 step
 * with fixed per-orientation rectangles waits on ColorHasBeenSelected. A full highlight then waits
 * on view.CellCandidateValueSet, and a text-only step ends the array.
 */
using Renrevel.Locale;
using UnityEngine;

namespace Renrevel.Tutorials
{
    public class TutorialScript03
    {
        public TutorialStep[] Steps = new TutorialStep[]
        {
            new TutorialStep
            {
                TextKey = LocalizationKey.TUT_09,
                TextPosition = new Vector2(0f, 0f),
                OpenAction = view =>
                {
                    // These circular steps leave HidePointer unset, unlike the rectangular ones,
                    // so the event carries that field's default.
                    var size = view.IsInLandscapeMode ? new Vector2(300f, 300f) : new Vector2(200f, 200f);
                    EventManager.Invoke<Events.RequestHighlightRegion>(new Events.RequestHighlightRegion
                    {
                        HighlightIsCircular = true,
                        HighlightPosition = view.GetPositionForCell(9),
                        HighlightOffset = Vector2.zero,
                        HighlightSize = size
                    });
                }
            },
            new TutorialStep
            {
                TextKey = LocalizationKey.TUT_10,
                TextPosition = new Vector2(0f, 0f),
                OpenAction = view =>
                {
                    // Identical highlight to the previous step; only the TUT_10 text differs, so
                    // the same ring on cell 9 is requested again.
                    var size = view.IsInLandscapeMode ? new Vector2(300f, 300f) : new Vector2(200f, 200f);
                    EventManager.Invoke<Events.RequestHighlightRegion>(new Events.RequestHighlightRegion
                    {
                        HighlightIsCircular = true,
                        HighlightPosition = view.GetPositionForCell(9),
                        HighlightOffset = Vector2.zero,
                        HighlightSize = size
                    });
                }
            },
            new TutorialStep
            {
                TextKey = LocalizationKey.TUT_11,
                TextPosition = new Vector2(0f, 0f),
                OpenAction = view =>
                {
                    // Third request for the same ring on cell 9, now with the TUT_11 text.
                    var size = view.IsInLandscapeMode ? new Vector2(300f, 300f) : new Vector2(200f, 200f);
                    EventManager.Invoke<Events.RequestHighlightRegion>(new Events.RequestHighlightRegion
                    {
                        HighlightIsCircular = true,
                        HighlightPosition = view.GetPositionForCell(9),
                        HighlightOffset = Vector2.zero,
                        HighlightSize = size
                    });
                }
            },
            new TutorialStep
            {
                TextKey = LocalizationKey.TUT_06,
                TextPosition = new Vector2(0f, 0f),
                ProceedConditionsSatisfied = view => view.ColorHasBeenSelected,
                OpenAction = view =>
                {
                    // Same landscape and portrait rectangles as the color step of the earlier
                    // script. With a 1080-wide screen, x is 540 - 225 = 315, and the predicate
                    // requires view.ColorHasBeenSelected.
                    if (view.IsInLandscapeMode)
                    {
                        EventManager.Invoke<Events.RequestHighlightRegion>(new Events.RequestHighlightRegion
                        {
                            HighlightIsCircular = false,
                            HighlightPosition = new Vector2(Screen.width / 2 - 225, 0f),
                            HighlightOffset = Vector2.zero,
                            HighlightSize = new Vector2(450f, 1560f),
                            HidePointer = true
                        });
                    }
                    else
                    {
                        // Portrait places a fixed 850 by 400 box at (100, -750), whatever the
                        // screen size.
                        EventManager.Invoke<Events.RequestHighlightRegion>(new Events.RequestHighlightRegion
                        {
                            HighlightIsCircular = false,
                            HighlightPosition = new Vector2(100f, -750f),
                            HighlightOffset = Vector2.zero,
                            HighlightSize = new Vector2(850f, 400f),
                            HidePointer = true
                        });
                    }
                }
            },
            new TutorialStep
            {
                TextKey = LocalizationKey.TUT_12,
                TextPosition = new Vector2(0f, -500f),
                ProceedConditionsSatisfied = view => view.CellCandidateValueSet,
                OpenAction = view =>
                {
                    // Square full highlight at the origin. The predicate here waits for
                    // view.CellCandidateValueSet instead of a set cell value.
                    var size = view.IsInLandscapeMode ? new Vector2(1560f, 1560f) : new Vector2(1000f, 1000f);
                    EventManager.Invoke<Events.RequestHighlightRegion>(new Events.RequestHighlightRegion
                    {
                        HighlightIsCircular = false,
                        HighlightPosition = Vector2.zero,
                        HighlightOffset = Vector2.zero,
                        HighlightSize = size,
                        HidePointer = true
                    });
                }
            },
            new TutorialStep
            {
                TextKey = LocalizationKey.TUT_13,
                TextPosition = new Vector2(0f, -500f)
            }
        };
    }
}
