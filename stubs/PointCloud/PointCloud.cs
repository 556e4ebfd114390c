/*
 * Stand-in for the PointCloud plug-in: the namespace that WorkPanel and ArticlePanelBehaviour
 * import and use nothing of. A namespace shows in a library only through a type.
 */
namespace PointCloud
{
    internal static class Placeholder
    {
    }
}
