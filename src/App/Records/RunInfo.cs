/*
 * Pairs a run's text and language with its FontState formatting.
 */
namespace App.Records {
	internal class RunInfo {
		internal FontState fontState;

		internal string runText;

		internal string runLanguage;
	}
}
