/*
 * Shows a detail page whose header image scrolls at half speed, forwards link and next button
 * presses to whatever is assigned to the delegate fields, and toggles text-to-speech of the view
 * model's text from the play button. The playing flag lives in the assigned view model and is kept
 * matched to the play button's image.
 */
using System;


using Xamarin.Forms;
using Xamarin.Forms.Maps;
using FFImageLoading.Forms;
using ZenneRen.ViewModels;
using Lannolio;

namespace ZenneRen.Views.BaseViews
{
	public partial class GenericDetailPage2 : ContentPage
	{
		public delegate void GenericDetailPageDelegate2(Button e);
		public GenericDetailPageDelegate2 LinkButtonClicked;
		public GenericDetailPageDelegate2 NextButtonClicked;
		public GenericDetailViewModel viewModel;

		public GenericDetailPage2()
		{
			InitializeComponent();
		}

		async void Handle_Scrolled(object sender, Xamarin.Forms.ScrolledEventArgs e)
		{
			// Moving the image up by half the scroll offset (200 scrolled gives -100) makes it
			// trail the content; the 1 ms duration makes the move effectively immediate.
			await immagine.TranslateTo(0, -(e.ScrollY / 2), 1);

		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			// Otherwise speech continues after leaving the page, and the play button shows stop.
			DependencyService.Get<ITextToSpeech>().StopSpeak();
			viewModel.isAudioPlaying = false;
			playButton.Source = "play.png";
		}

		void Handle_Clicked(object sender, EventArgs e)
		{
			if (LinkButtonClicked != null)
			{
				LinkButtonClicked(sender as Button);
			}
		}

		void Handle_Clicked_1(object sender, EventArgs e)
		{
			// Until a view model is assigned, the play button does nothing.
			if (viewModel != null)
			{
				if (viewModel.isAudioPlaying)
				{
					viewModel.isAudioPlaying = false;
					playButton.Source = "play.png";
					DependencyService.Get<ITextToSpeech>().StopSpeak();
				}
				else
				{
					playButton.Source = "stop.png";
					viewModel.isAudioPlaying = true;
					// Tags are stripped before entities are decoded, so encoded text such as
					// &lt;b&gt; is spoken rather than removed as markup.
					string s = Helper.HtmlStripTags(viewModel.TextToSpeach);
					s = System.Web.HttpUtility.HtmlDecode(s);
					DependencyService.Get<ITextToSpeech>().Speak(s);
				}

			}
		}

		void NextButton_Clicked(object sender, EventArgs e)
		{
			if (NextButtonClicked != null)
			{
				NextButtonClicked(sender as Button);
			}
		}
	}
}
