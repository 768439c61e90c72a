// Stand-in for the namespace of the Playnomics analytics plug-in, which GamePlayer imports; it calls nothing from it.
namespace Playnomics
{
}
