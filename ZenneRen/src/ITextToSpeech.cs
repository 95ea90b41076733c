/*
 * Declares a contract for speaking a given text and for stopping speech.
 */
namespace ZenneRen
{
	public interface ITextToSpeech
	{
		void Speak(string text);
		void StopSpeak();
	}
}
