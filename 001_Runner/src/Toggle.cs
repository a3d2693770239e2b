using UnityEngine;

/// <summary>
/// Drives the sound and music buttons. Each light sprite is fully visible (alpha 1) while its
/// channels play and transparent (alpha 0) while they are muted.
/// </summary>
public class Toggle : MonoBehaviour {

	[SerializeField] private GameObject _LightBtnSound;
	[SerializeField] private GameObject _LightBtnMusic;

	/// <summary>
	/// Only Channel02 decides which way this goes, but Channel02 to Channel04 are muted or unmuted
	/// together, so the three are expected to share one state.
	/// </summary>
	public void ToggleSound(){
		

		// Verifica se o canal não está mudo, desmarcando a possibildade dele ser ouvido
		if (!SoundManager.Instance.IsChannelMuted (Channel.Channel02)) {

			// Acessa o component SpriteRenderer (Component em que é colocado a imagem) 
			// no componente LightBtnSound de Toggle
			// E chama a variável Color, que possui 4 nuances: RED, BLUE, GREEN, APLHA.

			// O Alpha indica a transparência da imagem, que vai de 0 a 1. Zero é a transparência completa
			// e um é a falta de transparência (imagem totalmente visível).
			Color color = _LightBtnSound.GetComponent<SpriteRenderer> ().color;

			// A imagem LightBtnSound não deve ser visível, então
			// colocamos alpha 0 (transparência total).
			color.a = 0f;

			// Logo, declaramos novamente no componente SpriteRenderer o novo alpha.
			_LightBtnSound.GetComponent<SpriteRenderer>().color = color;

			// Chamamos a classe SoundManager, e o método MuteChannels.
			// Os canais dos efeitos (Channel02 - Channel04) são silenciados.
			SoundManager.Instance.MuteChannels (Channel.Channel02, Channel.Channel03, Channel.Channel04);

			// Caso contrário, a imagem LightBtnSound fica visível
		} else {

			Color color = _LightBtnSound.GetComponent<SpriteRenderer> ().color;
			color.a = 1f;
			_LightBtnSound.GetComponent<SpriteRenderer>().color = color;

			// Ativa a possibilidade da audição no Channel02 - Channel04, que são os canais dos efeitos.
			SoundManager.Instance.UnmuteChannels (Channel.Channel02, Channel.Channel03, Channel.Channel04);
		}
	}

	// O Mesmo da função ToggleSound, porem para a Musica.
	public void ToggleMusic(){

		// Music uses Channel01 alone, so it never touches the effect channels.
		if (!SoundManager.Instance.IsChannelMuted (Channel.Channel01)) {
			Color color = _LightBtnMusic.GetComponent<SpriteRenderer> ().color;
			color.a = 0f;
			_LightBtnMusic.GetComponent<SpriteRenderer>().color = color;
			SoundManager.Instance.MuteChannels (Channel.Channel01);
		} else {
			Color color = _LightBtnMusic.GetComponent<SpriteRenderer> ().color;
			color.a = 1f;
			_LightBtnMusic.GetComponent<SpriteRenderer>().color = color;
			SoundManager.Instance.UnmuteChannels (Channel.Channel01);
		}
	}



	/* Setam a imagem do botão conforme
	 * o canal esteja silenciado ou não. */
	public void setSoundSprite(){

		// Verifica se o canal do som (Channel02) não está mudo.
		if (!SoundManager.Instance.IsChannelMuted (Channel.Channel02)) {

			// Caso isso aconteça, seta alpha 1. Para visibilidade.
			Color color = _LightBtnSound.GetComponent<SpriteRenderer> ().color;
			// Only the light changes here. No channel is muted or unmuted, so this can repaint the
			// button to match a state set elsewhere.
			color.a = 1f;
			_LightBtnSound.GetComponent<SpriteRenderer>().color = color;

		} else {

			// Caso contrário, para que não seja visível
			Color color = _LightBtnSound.GetComponent<SpriteRenderer> ().color;
			color.a = 0f;
			_LightBtnSound.GetComponent<SpriteRenderer>().color = color;
		}
	}


	public void setMusicSprite(){
		
		// Verifica se o canal da musica (Channel01) não está mudo.
		if (!SoundManager.Instance.IsChannelMuted (Channel.Channel01)) {

			// Caso isso aconteça, seta alpha 1. Para visibilidade.
			Color color = _LightBtnMusic.GetComponent<SpriteRenderer> ().color;
			// As in setSoundSprite, this only reads the mute state.
			color.a = 1f;
			_LightBtnMusic.GetComponent<SpriteRenderer>().color = color;

		} else {

			// Caso contrário, para que não seja visível
			Color color = _LightBtnMusic.GetComponent<SpriteRenderer> ().color;
			color.a = 0f;
			_LightBtnMusic.GetComponent<SpriteRenderer>().color = color;
		}
	}
}
