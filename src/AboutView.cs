/*
 * Handles the about screen's back button: it closes this view and then opens the main menu through
 * the scene's view controller.
 */
namespace Renrevel
{
    public class AboutView : IView
    {
        private const int BUTTON_ID_BACK = -1;

        protected override void OnUIElementClicked(int elementID, int elementValue)
        {
            if (elementID == BUTTON_ID_BACK)
            {
                viewController.CloseView<AboutView>(false);
                viewController.OpenView<MainMenuView>(false);
            }
        }
    }
}
