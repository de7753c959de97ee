/*
 * Shows groups of instruction panels, one page at a time, and pauses the game while it is enabled.
 * At first, one parent button per InstructionSet is shown. A click on a parent button selects that
 * set, hides all parent buttons and shows its first panel. The next and previous buttons then move
 * between pages. The close button either leaves the current set and returns to the parent buttons,
 * or closes the whole view if no set is selected. The selected set, its ID and the visible page
 * index are shared across clicks.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

namespace Renrevel
{
    public class GameInstructionsView : IView
    {
        private const int BUTTON_ID_CLOSE = -1;
        private const int BUTTON_ID_NEXT = 1;
        private const int BUTTON_ID_PREVIOUS = 2;

        [SerializeField]
        private InstructionSet[] instructionSets;

        [SerializeField]
        private UIButton nextButton;

        [SerializeField]
        private UIButton prevButton;

        [SerializeField]
        private UnityEngine.UI.Text pageText;

        /// <summary>
        /// Index of the visible page inside _currentSet.InstructionPanels; it is reset to 0
        /// whenever a set is chosen.
        /// </summary>
        private int _panelIDVisible;
        /// <summary>
        /// Button ID of the parent button that selected the current set; it is used only to build
        /// the analytics step label.
        /// </summary>
        private int _currentSetID;
        /// <summary>
        /// Null while the parent buttons are shown, and non-null while pages of a set are shown;
        /// OnUIElementClicked branches on this.
        /// </summary>
        private InstructionSet _currentSet;

        /// <summary>
        /// The pause request does not ask for the pause UI, so the game halts behind this view.
        /// OnDisable sends the matching continue event.
        /// </summary>
        private void OnEnable()
        {
            EventManager.Invoke(new Events.RequestPauseGameEvent {
                RequireGamePauseUI = false
            });
        }

        private void OnDisable()
        {
            EventManager.Invoke<Events.RequestContinueGameEvent>();
        }

        /// <summary>
        /// The three checks run in sequence within one click, so a close that clears _currentSet
        /// also lets the set lookup below run for the same element ID.
        /// </summary>
        protected override void OnUIElementClicked(int elementID, int elementValue)
        {
            if (elementID == BUTTON_ID_CLOSE)
            {
                // Close with no set selected closes the view; otherwise it only backs out one
                // level to the set list.
                if (_currentSet == null)
                {
                    viewController.CloseView<GameInstructionsView>(false);
                }
                else
                {
                    for(int i = 0; i < _currentSet.InstructionPanels.Length; i++)
                    {
                        _currentSet.InstructionPanels[i].SetActive(false);
                    }
                    _currentSet = null;
                    ShowParentButtons();
                }
            }

            // While a set is shown, its parent buttons are hidden, so set lookup happens only from
            // the set list.
            if (_currentSet == null)
            {
                // FirstOrDefault yields null when no parent button has this ID, so clicks that
                // match no set leave the state unchanged.
                InstructionSet set = instructionSets.FirstOrDefault(i => i.ParentButton.ButtonID == elementID);
                if (set != null)
                {
                    _currentSet = set;
                    _panelIDVisible = 0;
                    _currentSetID = elementID;
                    ShowPanel(_panelIDVisible);
                }
            }

            if (elementID == BUTTON_ID_NEXT)
            {
                if (++_panelIDVisible < _currentSet.InstructionPanels.Length)
                {
                    ShowPanel(_panelIDVisible);
                }
            }
            else if (elementID == BUTTON_ID_PREVIOUS)
            {
                if (--_panelIDVisible > -1)
                {
                    ShowPanel(_panelIDVisible);
                }
            }
        }

        /// <summary>
        /// Returns to the set list: it clears the page counter, hides both navigation buttons and
        /// shows every parent button.
        /// </summary>
        private void ShowParentButtons()
        {
            pageText.text = string.Empty;
            nextButton.gameObject.SetActive(false);
            prevButton.gameObject.SetActive(false);
            foreach (InstructionSet set in instructionSets)
            {
                set.ParentButton.gameObject.SetActive(true);
            }
        }

        private void HideParentButtons()
        {
            foreach (InstructionSet set in instructionSets)
            {
                set.ParentButton.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Shows page id of the current set. Callers pass _panelIDVisible, so id and
        /// _panelIDVisible are the same here.
        /// </summary>
        private void ShowPanel(int id)
        {
            HideParentButtons();

            // The step label joins the set ID and the page index as digits, so set 3 on page 1 is
            // reported as "31".
            UnityEngine.Analytics.Analytics.CustomEvent("TutorialStep", new System.Collections.Generic.Dictionary<string, object>{
                { "Version", Application.version },
                {"step", string.Format("{0}{1}", _currentSetID, _panelIDVisible) }
            });

            // For a set of 3 panels: page 0 shows only next, page 1 shows both buttons, and page 2
            // shows only previous; the page text reads "1/3", "2/3", "3/3".
            nextButton.gameObject.SetActive(_panelIDVisible < (_currentSet.InstructionPanels.Length - 1));
            prevButton.gameObject.SetActive(_panelIDVisible > 0);
            pageText.text = string.Format("{0}/{1}", id +  1, _currentSet.InstructionPanels.Length);

            for (int i = 0; i < _currentSet.InstructionPanels.Length; i++)
            {
                _currentSet.InstructionPanels[i].SetActive(id == i);
            }
        }

        /// <summary>
        /// Invokes the callback at once, before yielding one frame.
        /// </summary>
        protected override IEnumerator OpenView(System.Action callback)
        {
            _panelIDVisible = 0;
            callback?.Invoke();
            yield return null;
        }

        protected override IEnumerator CloseView(System.Action callback)
        {
            callback?.Invoke();
            yield return null;
        }
    }

    /// <summary>
    /// Serializable so that each parent button and its ordered pages can be set in the Unity
    /// inspector.
    /// </summary>
    [System.Serializable]
    public class InstructionSet
    {
        public UIButton ParentButton;
        public GameObject[] InstructionPanels;
    }
}
