/*
 * Base view model for detail pages: text offered for speech, an audio-playing flag and a bindable
 * flag for the borghi button.
 */
using Lannolio.ViewModels;
using ZenneRen.Models;
using Plugin.Settings;
using ZenneRen.Services;
using Xamarin.Forms;

namespace ZenneRen.ViewModels {
    public class GenericDetailViewModel : BaseViewModel {
        public bool _isBorghiButtonVisible;
        public bool isAudioPlaying {
            get;
            set;
        }
        public string TextToSpeach { get; set; }

        /// <summary>
        /// Only this property raises a change notification. The other two are plain auto-properties
        /// and raise none.
        /// </summary>
        public bool viewBorghiButton {
            get {
                return _isBorghiButtonVisible;
            }
            set {
                _isBorghiButtonVisible = value;
                OnPropertyChanged("viewBorghiButton");
            }
        }
    }
}
