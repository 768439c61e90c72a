// The in-app purchase library's namespace; Shop.cs imports it and uses nothing from it.
namespace Be.Telvaza.iNAPP
{
}
