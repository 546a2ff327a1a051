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

	int fighter1HealthValue;
	int fighter1MaxHealth;
	int fighter2HealthValue;
	int fighter2MaxHealth;

	public void Fighter1SetName(string text) { fighter1Name.text = text; }
	public void Fighter2SetName(string text) { fighter2Name.text = text; }

	public void Fighter1SetMaxHealth(int value)
	{
		fighter1MaxHealth = value;
		SetFill(fighter1Health, fighter1HealthValue, fighter1MaxHealth);
	}

	public void Fighter1SetHealth(int value)
	{
		fighter1HealthValue = value;
		SetFill(fighter1Health, fighter1HealthValue, fighter1MaxHealth);
	}

	public void Fighter2SetMaxHealth(int value)
	{
		fighter2MaxHealth = value;
		SetFill(fighter2Health, fighter2HealthValue, fighter2MaxHealth);
	}

	public void Fighter2SetHealth(int value)
	{
		fighter2HealthValue = value;
		SetFill(fighter2Health, fighter2HealthValue, fighter2MaxHealth);
	}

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

	static void SetFill(Image bar, int health, int maxHealth)
	{
		bar.fillAmount = (0 < maxHealth) ? (float)health / maxHealth : 0f;
	}
}
