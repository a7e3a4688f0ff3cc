/*
 * Shows the Chinese logo sprite when the game language is Chinese, and the English logo for every
 * other language.
 */
using UnityEngine;

public class LogoByLanguage : MonoBehaviour
{
	public UI2DSprite LogoSprite;
	
	public Sprite Logo_English;
	public Sprite Logo_Chinese;
	
	private void Start()
	{
		switch(GeneralManager.Instance.GameLanguage)
		{
		case NGameConstants.ELanguage.Chinese : LogoSprite.sprite2D = Logo_Chinese; break;
		default										: LogoSprite.sprite2D = Logo_English; break;
		}
		
	}
	
}
