/*
 * Base for view models. SetProperty stores a value and raises PropertyChanged with the caller's
 * property name even when the value is unchanged, so bindings always refresh.
 */
namespace BriroMex.ViewModel {
    using System.ComponentModel;
    using System.Runtime.CompilerServices;

    public class BaseViewModel : INotifyPropertyChanged {
        public event PropertyChangedEventHandler PropertyChanged;

        bool isBusy;
        public bool IsBusy {
            get { return isBusy; }
            set { SetProperty(ref isBusy, value); }
        }

        protected void SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null) {
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
