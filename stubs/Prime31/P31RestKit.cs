// Stand-in for the Prime31 REST kit: the game's requests import its namespace and use nothing in it.
namespace P31RestKit
{
}
