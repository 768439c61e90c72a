/// <summary>
/// A skin by its id in the skin file (GUI3DGlobalParameters.GetSkinType gives (GUI3DSkinType)skin.id). None is no skin, the id
/// a skin has before it is read; the named values are the skins the code names directly.
/// </summary>
public enum GUI3DSkinType
{
	None = -1,
	Flag = 1
}
