using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The boss fights' HUD: each fighter's name and health bar, whose fill is health over maximum
/// health, and the row of four action buttons. In the scene each button's click calls the active
/// fight's ButtonPressed with its number.
/// </summary>
public class BossFightUI : MonoBehaviour
{
	public Text fighter1Name;
	public Image fighter1Health;
	public Text fighter2Name;
	public Image fighter2Health;
	public GameObject buttons;
	public Button[] actionButtons;
	public Text[] actionTexts;

	int[] health = new int[2];
	int[] maxHealth = new int[2];

	public void Fighter1SetName(string text) { fighter1Name.text = text; }
	public void Fighter2SetName(string text) { fighter2Name.text = text; }
	public void Fighter1SetMaxHealth(int value) { SetHealth(0, health[0], value); }
	public void Fighter1SetHealth(int value) { SetHealth(0, value, maxHealth[0]); }
	public void Fighter2SetMaxHealth(int value) { SetHealth(1, health[1], value); }
	public void Fighter2SetHealth(int value) { SetHealth(1, value, maxHealth[1]); }

	public void ShowButtons() { buttons.SetActive(true); }
	public void HideButtons() { buttons.SetActive(false); }

	public void Button1SetText(string text, bool interactable) { SetButton(0, text, interactable); }
	public void Button2SetText(string text, bool interactable) { SetButton(1, text, interactable); }
	public void Button3SetText(string text, bool interactable) { SetButton(2, text, interactable); }
	public void Button4SetText(string text, bool interactable) { SetButton(3, text, interactable); }

	void SetButton(int index, string text, bool interactable)
	{
		actionTexts[index].text = text;
		actionButtons[index].interactable = interactable;
	}

	void SetHealth(int fighter, int value, int max)
	{
		health[fighter] = value;
		maxHealth[fighter] = max;
		(fighter == 0 ? fighter1Health : fighter2Health).fillAmount = (0 < max) ? (float)value / max : 0f;
	}
}
