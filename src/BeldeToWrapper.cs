// The game's namespace for its challenge server wrappers; the files that import it use nothing from it yet.
namespace BeldeToWrapper
{
}
