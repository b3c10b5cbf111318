/*
 * Holds a title and content for binding; each set raises PropertyChanged under the property names
 * _Title and _Content.
 */
namespace BriroMex.ViewModel {
    public class LoginPageViewModel : BaseViewModel {
        string title;
        public string _Title {
            get { return title; }
            set { SetProperty(ref title, value); }
        }

        string content;
        public string _Content {
            get { return content; }
            set { SetProperty(ref content, value); }
        }
    }
}
