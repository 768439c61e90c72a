/// <summary>
/// The HUD's picture of the character played; Rebuild puts the current character's head picture
/// on it after the equipment changed.
/// </summary>
public class AvatarHeadGUI : MonoBehaviorSingletonGUI3D<AvatarHeadGUI>
{
	public GUI3DObject headIcon;

	public void Rebuild()
	{
		AvatarInfo character = MonoBehaviorSingletonCreate<Shop>.Instance.GetCurrentCharacter();
		if (headIcon == null || character == null)
		{
			return;
		}
		GUI3DSkinType skin = GUI3DGlobalParameters.Instance.GetSkinType(character.head_PictureGroup, character.head_PictureName);
		headIcon.RefreshMaterial(skin);
	}
}
