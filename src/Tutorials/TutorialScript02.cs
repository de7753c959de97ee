/*
 * Sequence of board tutorial steps. Each step pairs a localized text key and a text position with
 * an optional OpenAction. That action receives the view and raises a RequestHighlightRegion event
 * through EventManager. Most steps pick a rectangular size from IsInLandscapeMode, larger in
 * landscape, and place it either at the origin or at the position the view computes for a board
 * cell. Steps six and seven also carry a ProceedConditionsSatisfied predicate over the view, and
 * the last step has text only.
 */
using Renrevel.Locale;
using UnityEngine;

namespace Renrevel.Tutorials
{
    public class TutorialScript02
    {
        /// <summary>
        /// Built by a field initializer, so each TutorialScript02 instance gets its own array of
        /// steps and lambdas.
        /// </summary>
        public TutorialStep[] Steps = new TutorialStep[]
        {
            new TutorialStep
            {
                TextKey = LocalizationKey.TUT_01,
                TextPosition = new Vector2(0f, 0f),
                OpenAction = view =>
                {
                    // Both orientation sizes are square, so this highlight keeps its shape and
                    // only scales between modes. HidePointer is set to true on every highlight in
                    // this script.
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
                TextKey = LocalizationKey.TUT_02,
                TextPosition = new Vector2(0f, 150f),
                OpenAction = view =>
                {
                    // Wide, short band placed at the position GetPositionForCell returns for cell
                    // 13, with this step's text placed at (0, 150).
                    var size = view.IsInLandscapeMode ? new Vector2(1560f, 200f) : new Vector2(1000f, 150f);
                    EventManager.Invoke<Events.RequestHighlightRegion>(new Events.RequestHighlightRegion
                    {
                        HighlightIsCircular = false,
                        HighlightPosition = view.GetPositionForCell(13),
                        HighlightOffset = Vector2.zero,
                        HighlightSize = size,
                        HidePointer = true
                    });
                }
            },
            new TutorialStep
            {
                TextKey = LocalizationKey.TUT_03,
                TextPosition = new Vector2(0f, 0f),
                OpenAction = view =>
                {
                    // Same dimensions as the previous step with width and height swapped, giving a
                    // tall, narrow band at cell 43's position.
                    var size = view.IsInLandscapeMode ? new Vector2(200f, 1560f) : new Vector2(150f, 1000f);
                    EventManager.Invoke<Events.RequestHighlightRegion>(new Events.RequestHighlightRegion
                    {
                        HighlightIsCircular = false,
                        HighlightPosition = view.GetPositionForCell(43),
                        HighlightOffset = Vector2.zero,
                        HighlightSize = size,
                        HidePointer = true
                    });
                }
            },
            new TutorialStep
            {
                TextKey = LocalizationKey.TUT_04,
                TextPosition = new Vector2(0f, -350f),
                OpenAction = view =>
                {
                    // Square region, 600 in landscape or 450 in portrait, at cell 40's position,
                    // with the text moved to y -350.
                    var size = view.IsInLandscapeMode ? new Vector2(600f, 600f) : new Vector2(450f, 450f);
                    EventManager.Invoke<Events.RequestHighlightRegion>(new Events.RequestHighlightRegion
                    {
                        HighlightIsCircular = false,
                        HighlightPosition = view.GetPositionForCell(40),
                        HighlightOffset = Vector2.zero,
                        HighlightSize = size,
                        HidePointer = true
                    });
                }
            },
            new TutorialStep
            {
                TextKey = LocalizationKey.TUT_05,
                TextPosition = new Vector2(0f, -550f),
                OpenAction = view =>
                {
                    // Repeats the first step's full square highlight at the origin while the
                    // TUT_05 text sits lower, at y -550.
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
                TextKey = LocalizationKey.TUT_06,
                TextPosition = new Vector2(0f, 0f),
                ProceedConditionsSatisfied = view => view.ColorHasBeenSelected,
                OpenAction = view =>
                {
                    // Position is fixed per orientation here rather than taken from a cell, and
                    // the predicate waits for view.ColorHasBeenSelected. In landscape,
                    // Screen.width / 2 is integer division, so a width of 1921 gives 960 - 225 =
                    // 735 for x.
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
                        // Portrait uses a fixed 850 by 400 rectangle at (100, -750), independent
                        // of screen size.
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
                TextKey = LocalizationKey.TUT_07,
                TextPosition = new Vector2(0f, -500f),
                ProceedConditionsSatisfied = view => view.CellValueSet,
                OpenAction = view =>
                {
                    // Full-size square highlight again, while this step's predicate waits for
                    // view.CellValueSet to report true.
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
                TextKey = LocalizationKey.TUT_08,
                TextPosition = new Vector2(0f, -500f)
            }
        };
    }
}
