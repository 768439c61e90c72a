/// <summary>
/// A frame drawn from its skin's segment textures.
/// </summary>
public class GUI3DFrame : GUI3DObject
{
}
