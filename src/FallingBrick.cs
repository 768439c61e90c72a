// The game's namespace; Shop.cs imports it and uses nothing from it.
namespace FallingBrick
{
}
