/*
 * Code-behind whose constructor does nothing beyond loading the view's markup.
 */
namespace Dorleren.Omt.Express.UI.Updates.Gemini
{
    public partial class GeminiUpdateIntroView
    {
        public GeminiUpdateIntroView()
        {
            InitializeComponent();
        }
    }
}
