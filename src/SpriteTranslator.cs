/*
 * Names the UISprite Ru for Russian, Ukrainian or Belarusian and En for any other language.
 */
using UnityEngine;

public class SpriteTranslator : MonoBehaviour {

	public string Ru;
	public string En;

	private void Awake()
	{
		UISprite sprite = GetComponent<UISprite>();
		SystemLanguage lang = Translator.Language;
		sprite.spriteName = (lang == SystemLanguage.Russian || lang == SystemLanguage.Ukrainian || lang == SystemLanguage.Belarusian) ? Ru : En;
	}
}
