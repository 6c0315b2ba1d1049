/*
 * Fills a stats screen from PlayerPrefs. setInfoTexts reads nine stored counters under keys that
 * GameManager.instance provides and writes each one to its Text field. Every value goes through
 * the same formatter, so all counters share one display style.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoScreenController : MonoBehaviour {

	public Text mTotalGoldenEggAvailableText, 
	mTotalScoretext,
	mLastScoretext,
	mHighestScoretext,
	mHighestLeveltext,
	mTotalPlaytext,
	mGroupPlaytext,
	mGroupPlayWintext,
	mHighestChickEggScoretext;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void setInfoTexts() {

		// Missing keys read as 0, so a player with no saved stats sees 00 in every field.
		mTotalGoldenEggAvailableText.text = getFormattedText (PlayerPrefs.GetInt(GameManager.instance.GOLDENEGG_AVAILABLE_KEY, 0));
		mTotalScoretext.text = getFormattedText (PlayerPrefs.GetInt(GameManager.instance.TOTAL_SCORE_KEY, 0));
		mLastScoretext.text = getFormattedText (PlayerPrefs.GetInt(GameManager.instance.LAST_SCORE_KEY, 0));
		mHighestScoretext.text = getFormattedText (PlayerPrefs.GetInt(GameManager.instance.HIGHSCORE_KEY, 0));
		mHighestLeveltext.text = getFormattedText (PlayerPrefs.GetInt(GameManager.instance.HIGHEST_LEVEL_KEY, 0));
		mTotalPlaytext.text = getFormattedText (PlayerPrefs.GetInt(GameManager.instance.TOTAL_PLAY_KEY, 0));
		mGroupPlaytext.text = getFormattedText (PlayerPrefs.GetInt(GameManager.instance.GROUP_PLAY_KEY, 0));
		mGroupPlayWintext.text = getFormattedText (PlayerPrefs.GetInt(GameManager.instance.GROUP_PLAY_WIN_KEY, 0));
		mHighestChickEggScoretext.text = getFormattedText (PlayerPrefs.GetInt(GameManager.instance.HIGHEST_CHICK_EGG_SCORE_KEY, 0));

	}

	private string getFormattedText(int num) {
		// Values below 10 are padded to two digits: 7 becomes 07 and -3 becomes -03. Larger values
		// print unchanged.
		return num < 10 ? string.Format ("{0:00}", num) : num.ToString ();
	}


}
