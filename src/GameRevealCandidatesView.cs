/*
 * Sets a help cost of 15 and broadcasts RequestCandidateRevealEvent when its help button is
 * clicked.
 */
namespace Renrevel
{
    public class GameRevealCandidatesView : HelpView
    {
        protected override int HelpCost => 15;

        protected override void HelpButtonClicked()
        {
            EventManager.Invoke<Events.RequestCandidateRevealEvent>();
        }
    }
}
