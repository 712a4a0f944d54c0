// Stand-in for two Infragistics namespaces that files import but take nothing from:
// Infragistics.Win.UltraWinTree (tree view) and Infragistics.Win.UltraWinDockManager (a name the
// imports use; the docking types live in Infragistics.Win.UltraWinDock). Declared empty so that
// the using directives resolve.

namespace Infragistics.Win.UltraWinTree
{
}

namespace Infragistics.Win.UltraWinDockManager
{
}
