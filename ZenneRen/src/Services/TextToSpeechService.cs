using System.Threading;
using Xamarin.Essentials;
using Xamarin.Forms;

[assembly: Dependency(typeof(ZenneRen.Services.TextToSpeechService))]

namespace ZenneRen.Services
{
    /// <summary>
    /// Reads text aloud with the device's speech engine; StopSpeak cancels what is being read.
    /// </summary>
    public class TextToSpeechService : ITextToSpeech
    {
        CancellationTokenSource cancellation;

        public void Speak(string text)
        {
            StopSpeak();
            cancellation = new CancellationTokenSource();
            TextToSpeech.SpeakAsync(text, cancellation.Token);
        }

        public void StopSpeak()
        {
            cancellation?.Cancel();
            cancellation = null;
        }
    }
}
