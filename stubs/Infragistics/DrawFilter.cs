// Stand-in for the Infragistics draw-filter hook (interface IUIElementDrawFilter): an object a
// control asks to paint some of its parts in place of the control's own drawing. Written from the
// callers in this project: the toolbars manager asks it for its application menu button.
using System.Drawing;

namespace Infragistics.Win
{
    /// <summary>
    /// Paints parts of a control in place of the control's own drawing.
    /// </summary>
    public interface IUIElementDrawFilter
    {
        /// <summary>
        /// Paints the part the parameters describe.
        /// </summary>
        /// <returns>true when the filter painted the part, so the control skips its own drawing;
        /// false to let the control draw it.</returns>
        bool DrawElement(DrawFilterParams drawParams);
    }

    /// <summary>
    /// The parts of a control a draw filter is asked to paint.
    /// </summary>
    public enum DrawFilterElement
    {
        /// <summary>
        /// The round button at the left of a ribbon that opens the application menu.
        /// </summary>
        ApplicationMenuButton
    }

    /// <summary>
    /// What a draw filter paints: which part, where, and with which graphics.
    /// </summary>
    public sealed class DrawFilterParams
    {
        public DrawFilterParams(DrawFilterElement element, Graphics graphics, Rectangle elementRect, bool hot, bool pressed)
        {
            Element = element;
            Graphics = graphics;
            ElementRect = elementRect;
            Hot = hot;
            Pressed = pressed;
        }

        public DrawFilterElement Element { get; private set; }

        public Graphics Graphics { get; private set; }

        /// <summary>
        /// The bounds of the part in the coordinates of <see cref="Graphics"/>.
        /// </summary>
        public Rectangle ElementRect { get; private set; }

        /// <summary>
        /// Whether the mouse is over the part.
        /// </summary>
        public bool Hot { get; private set; }

        /// <summary>
        /// Whether the part is pressed or its menu open.
        /// </summary>
        public bool Pressed { get; private set; }
    }
}
