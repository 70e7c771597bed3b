// Stand-in for the PathologicalGames plug-in namespace: the scripts import it but use nothing from it.
namespace PathologicalGames
{
}
