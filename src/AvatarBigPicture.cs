/*
 * Each time the object is enabled, it re-skins its GUI3DObject with the HD picture of the shop's
 * current character, and does nothing if either the component or the character is missing.
 */
using UnityEngine;

public class AvatarBigPicture : MonoBehaviour
{
    private GUI3DObject obj;

    private void OnEnable()
    {
        if (this.obj == null)
        {
            this.obj = base.GetComponent<GUI3DObject>();
        }
        if (this.obj != null)
        {
            AvatarInfo currentCharacter = MonoBehaviorSingletonCreate<Shop>.Instance.GetCurrentCharacter();
            if (currentCharacter != null)
            {
                this.obj.ObjectSize = Vector2.zero;
                // The skin comes from the character's HD picture group and name, not from its
                // normal-size picture.
                GUI3DSkinType skinType = GUI3DGlobalParameters.Instance.GetSkinType(currentCharacter.HdPictureGroup, currentCharacter.HdPictureName);
                this.obj.RefreshMaterial(skinType);
                this.obj.RefreshUV();
            }
        }
    }
}
