// Stand-in for the SimpleJSON library: five files import the namespace but use none of its members, so it is empty.
namespace SimpleJSON
{
}
