/*
 * Two choices, Yes and No, declared in that order, so Yes is 0 and No is 1.
 */
namespace Lannetra.Components.MultiImageViewer181
{
    public enum ButtonVisibility
    {
        Yes,
        No
    }
}
