using Sirenix.OdinInspector;
using LorvaTor;

/// <summary>
/// Gestor singleton que controla el audio de SFX
/// </summary>
public class SoundManager : SoundManagerBase
{
	[NotNull]
	public UnityEngine.AudioClip[] Notes;

	[NotNull]
	public UnityEngine.AudioClip GrowSFX;

	public void PlayNote(int i_Note)
	{
		// Wraps past the end, e.g. with 7 notes, note 9 plays Notes[2]; needs a non-empty array
		// and a non-negative note.
		i_Note %= Notes.Length;
		PlaySFX(Notes[i_Note], 0.4f);
	}
}
