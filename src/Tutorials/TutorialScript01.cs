/*
 * Defines the first tutorial step, which shows localized text. When the step opens, it requests a
 * circular highlight around the start tutorial button, sized for the screen orientation.
 */
using Renrevel.Events;
using Renrevel.Locale;
using UnityEngine;

namespace Renrevel.Tutorials
{
    /// <summary>
    /// Should introduce the user to the Sudoku puzzle generally and describe the solved state of a traditional Sudoku board.
    /// </summary>
    public class TutorialScript01
    {
        public TutorialStep[] Steps = new TutorialStep[]
        {
            new TutorialStep()
            {
                TextKey = LocalizationKey.TUT_00,
                TextPosition = new Vector2(0, 0),
                OpenAction = delegate(TutorialView view)
                {
                    // Landscape uses a 450 by 450 highlight. Portrait uses 300 by 300 and also
                    // sets the angle to zero.
                    if (view.IsInLandscapeMode)
                    {
                        // The button position is converted into the highlight's local space, then
                        // shifted by the same fixed offset used in both orientations.
                        EventManager.Invoke(new RequestHighlightRegion(){HighlightIsCircular = true, HighlightPosition = view.ConvertToHighlightLocalSpace(view.StartTutorialButtonPosition), HighlightOffset = new Vector2(-3.5f, 7.5f), HighlightSize = new Vector2(450, 450)});
                    }
                    else
                    {
                        EventManager.Invoke(new RequestHighlightRegion(){HighlightIsCircular = true, HighlightPosition = view.ConvertToHighlightLocalSpace(view.StartTutorialButtonPosition), HighlightOffset = new Vector2(-3.5f, 7.5f), HighlightSize = new Vector2(300, 300), HighlightAngle = 0});
                    }
                }
            }
        };
        
    }
}
