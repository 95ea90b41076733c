/*
 * Backs a detail page that pans a map at half the scroll speed, toggles text-to-speech of the view
 * model's text from a play/stop button, and forwards link and next button clicks to handlers set
 * by the owner. The view model's isAudioPlaying flag, the play button image and the speech service
 * are kept in step by both the play handler and OnDisappearing.
 */
using System;
using System.Web;
using Lannolio.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenneRen.Views.BaseViews
{
    public partial class GenericDetailPage : ContentPage
    {
        /// <summary>
        /// Receives the clicked button, or null when the sender is not a Button.
        /// </summary>
        public delegate void GenericDetailPageDelegate(Button e);

        /// <summary>
        /// Left null, the matching click is ignored.
        /// </summary>
        public GenericDetailPageDelegate LinkButtonClicked;
		public GenericDetailPageDelegate NextButtonClicked;

		/// <summary>
		/// Supplies isAudioPlaying and TextToSpeach; the play handler does nothing while it is
		/// null.
		/// </summary>
		public ViewModels.GenericDetailViewModel viewModel;


        public GenericDetailPage()
        {
            this.InitializeComponent();
        }

       
        async void Handle_Scrolled(object sender, Xamarin.Forms.ScrolledEventArgs e)
        {
            // Moves the map up by half the scroll offset: ScrollY 200 gives -100, so it lags the
            // content.
            await mappa.TranslateTo(0, -e.ScrollY / 2);
        }


        protected override void OnDisappearing()
		{
            base.OnDisappearing();
            // Speech is stopped, and the play button reset, when the page is left so it does not
            // keep playing after navigation.
            DependencyService.Get<ITextToSpeech>().StopSpeak();
            viewModel.isAudioPlaying = false;
            playButton.Source = "play.png";
        }

		void Handle_Clicked(object sender, EventArgs e)
		{
            if(LinkButtonClicked != null)
            {
                this.LinkButtonClicked(sender as Button);
            }
        }

        void Handle_Clicked_1(object sender, System.EventArgs e)
        {
            if (viewModel != null)
            {
                // The button image shows the next action: stop.png while speaking, play.png
                // otherwise.
                if(viewModel.isAudioPlaying)
                {
                    viewModel.isAudioPlaying = false;
                    playButton.Source = "play.png";
                    DependencyService.Get<ITextToSpeech>().StopSpeak();
                }
				else
                {
                    playButton.Source = "stop.png";
					viewModel.isAudioPlaying = true;


                    // Tags are stripped before decoding, so encoded text such as &lt;b&gt; is read
                    // aloud rather than removed as markup.
                    var textToSpeach = Lannolio.Helper.HtmlStripTags(viewModel.TextToSpeach);
                    textToSpeach = HttpUtility.HtmlDecode(textToSpeach);

					DependencyService.Get<ITextToSpeech>().Speak(textToSpeach);
				}
            }
        }

        void NextButton_Clicked(object sender, System.EventArgs e)
        {
            if (NextButtonClicked != null)
            {
                this.NextButtonClicked(sender as Button);
            }
        }
    }
}
