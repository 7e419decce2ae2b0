/*
 * One script attached to many UI objects whose GameObject name selects what it shows. Start fills
 * fixed values once, such as prices, unlock levels and the current level. Update refreshes live
 * values every frame: coins, score, lives, the life timer and whether Continue can be pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class AutoUpdate : MonoBehaviour {

	private Text text;
	private Button button;

	// Use this for initialization
	void Start () {
		// The buy-life panel needs no Text, so it leaves text null; Update only touches its
		// GameObject.
		if (name == "PanelBuyLife") {
			return;
		}

		// Caches the Button so Update can toggle it; this object never uses text.
		if (name == "ButtonContinue") {
			button = GetComponent<Button>();
			return;
		}

		text = GetComponent<Text> ();

		if (name == "LevelText") {
			text.text = "" + GameController.obj.CurrentLevel;
		} else if (name == "50") {
			text.text = ConstVariables.OneLifeCoins + "";
		} else if (name == "120") {
			text.text = ConstVariables.ThreeLifeCoins + "";
		} else if (name == "RequiredFreezeCoins") {
			text.text = ConstVariables.FrozenCoin + "";
		} else if (name == "RequiredReverseCoins") {
			text.text = ConstVariables.ReverseCoin + "";
		} else if (name == "RequiredRemoveIncorrectCoins") {
			text.text = ConstVariables.RemoveIncorrectLettersCoin + "";
		} else if (name == "LockFreezeLevelNum") {
			text.text = ConstVariables.FreezePowerUnlockLevel + "";
		} else if (name == "LockReverseLevelNum") {
			text.text = ConstVariables.ReversePowerUnlockLevel + "";
		} else if (name == "RequiredHintCoins") {
			text.text = ConstVariables.HintCoin + "";
		} else if (name == "RequiredDoubleHintCoins") {
			text.text = ConstVariables.DoubleHintCoin + "";
		} else if (name == "NewLifeTimerText" && text.text == "FULL") {
			// Alpha 0 hides the label while the sibling "<name>_Image" object is shown in its
			// place.
			text.color = new Color(1, 1, 1, 0);
			transform.parent.Find(name + "_Image").gameObject.SetActive(true);
		} else if (name == "NewLifeTimerText" && text.text != "FULL") {
			text.color = new Color(1, 1, 1, 1);
			transform.parent.Find(name + "_Image").gameObject.SetActive(false);
		}

	}
	
	// Update is called once per frame
	void Update () {
		if (name == "Coins") {
			text.text = "Available Coins: " + PlayerPrefs.GetInt("Coins");
		} else if (name == "CoinButtonText") {
			text.text = "" + PlayerPrefs.GetInt("Coins");
		} else if (name == "ScoreText") {
			text.text = "Score: " + GameController.obj.Score;
		} else if (name == "LivesText") {
			text.text = "" + ConstVariables.Lifes;
		} else if (name == "ButtonContinue") {
			// With 0 lives the button is disabled; it re-enables as soon as a life is regained.
			button.interactable = (ConstVariables.Lifes > 0);
		} else if (name == "NewLifeTimerText") {
			text.text = TimeDisplay.NewLifeTime;

			if (text.text == "FULL") {
				text.color = new Color(1, 1, 1, 0);
				transform.parent.Find(name + "_Image").gameObject.SetActive(true);
			} else {
				text.color = new Color(1, 1, 1, 1);
				transform.parent.Find(name + "_Image").gameObject.SetActive(false);
			}
		} else if (name == "PanelBuyLife" && ConstVariables.Lifes > 0) {
			gameObject.SetActive(false);
		}
	}
}
