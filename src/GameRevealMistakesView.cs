/*
 * Sets a help cost of 5 and broadcasts RequestMistakeRevealEvent when its help button is clicked.
 */
namespace Renrevel
{
    public class GameRevealMistakesView : HelpView
    {
        protected override int HelpCost => 5;

        protected override void HelpButtonClicked()
        {
            EventManager.Invoke<Events.RequestMistakeRevealEvent>();
        }
    }
}
