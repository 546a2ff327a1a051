using UnityEngine;

/// <summary>
/// Shows one picture page at a time: the sprite fades in, text types out at TextSpeed characters
/// per second, waits TimeToReadText, then fades out; after the last page nextScene loads.
/// </summary>
public class Intro : MonoBehaviour
{
	public Intro_Text IntroTextScript;			// Intro Text script reference
	public string[] Intro_Text_En;				// Intro Text in English
	public string[] Intro_Text_Ru;				// Intro Text in Russian
	string[] Intro_Text;						// Текущий текст интро
	public Sprite[] Intro_Img;					// Спрайты интро
	public float TextSpeed = 10f;				// Скорость печати текста
	public float FadeTime = 2f;					// Скорость блечтания
	public float TimeToReadText = 5f;			// Время ожидания после печати текста
	public string nextScene;					// Имя следующей сцены

	float time_counter;							// Текущее значение таймера интро
	float time_start;							// Стартовое время таймера интро
	/// <summary>
	/// Recomputed every frame in Update; this starting value only matters before the first Update.
	/// </summary>
	float PageLenght = 12;						// Длительность страницы
	int page_counter;							// Счётчик страниц
	float transparency;							// Текущяя непрозрачность

    void Start()
	{
		// Задаём время старта
		time_start = Time.time;
		
		// Берём стартовый спрайт текущего индекса интро
		GetComponent<SpriteRenderer>().sprite = Intro_Img[page_counter];

		// Задаём текст
		switch (ClerkGame.GetCurrentLanguage())
		{
		case "en":
			Intro_Text = Intro_Text_En;
			break;
		case "ru":
			Intro_Text = Intro_Text_Ru;
			break;
		default:
			Intro_Text = Intro_Text_En;
			break;
		}
	}

	void OnMouseDown()
	{
		// Перемещаемся к fadeOut
		if(time_counter < PageLenght - FadeTime - TimeToReadText)
		{
			// Skips to the point where typing and reading are over and only the fade-out remains;
			// transparency is forced to 1 because the fade-in may not have finished.
			time_start = Time.time - PageLenght + FadeTime + TimeToReadText ;
			transparency = 1;
		}
		// Или к следующей странице
		else
		{
			// A second click moves to the end of the page, so the next Update turns the page.
			time_start = Time.time - PageLenght;
		}
	}

	void Update()
	{
		// Текущее значение таймера в секундах
		time_counter = Time.time - time_start;
		
		// Длина страницы определяется количеством символов(кол-во СМС) и временем ожидания
		PageLenght = Intro_Text[page_counter].Length/TextSpeed + TimeToReadText + FadeTime * 2;
		
		// Прозрачность увеличивается пока не дойдёт до 1
		if(time_counter <= FadeTime)
		{
			transparency = time_counter/FadeTime;
		}
		
		// Прозрачность уменьшается когда остаётся время до конца страницы
		if(time_counter >=  PageLenght - FadeTime)
		{
			// Falls from 1 to 0 over the last FadeTime seconds; past the end it goes negative for
			// the one frame before the page turns.
			transparency = (PageLenght - time_counter)/FadeTime;
		}
		
		// Печать текста
		if((time_counter * TextSpeed) >= Intro_Text[page_counter].Length)
		{
			IntroTextScript.text = Intro_Text[page_counter];
		}
		else
		{
			// The untyped rest stays in the string with a fully transparent colour, so the typed
			// part keeps its final layout and does not reflow as letters appear.
			IntroTextScript.text = Intro_Text[page_counter].Substring(0,Mathf.RoundToInt(TextSpeed * time_counter)) + "<color=#00000000>" + Intro_Text[page_counter].Substring(Mathf.RoundToInt(TextSpeed * time_counter),Intro_Text[page_counter].Length - Mathf.RoundToInt(TextSpeed * time_counter)) + "</color>";
		}

		// Применение прозрачности
		GetComponent<SpriteRenderer>().color = new Color(1,1,1,transparency);
		// Only the alpha changes; the text colour itself is fixed here.
		IntroTextScript.style.normal.textColor = new Color(0.85f, 0.75f, 0.53f, transparency);
		
		// Действия после окончания страницы
		if(time_counter > PageLenght)
		{
			// Если это не была последняя страница,
			if(page_counter < Intro_Img.Length-1)
			{
				// то включаем следующую
				time_start = Time.time;
				// Intro_Img sets the page count; a text array shorter than it throws on the new
				// index.
				page_counter += 1;
				GetComponent<SpriteRenderer>().sprite = Intro_Img[page_counter];
			}
			else
			{
				// Иначе грузим сцену
				Application.LoadLevel(nextScene);
			}
		}
	}
}
