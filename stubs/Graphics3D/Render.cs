// Stand-in for the 3D renderer's entry point (TALLENEX.Shared.Graphics3D): Render, with Render.Impl
// (the immediate-mode drawing interface, here RenderImpl), Render.Factory (RenderFactory) and the
// effects manager. The stand-in has no GPU renderer. It draws a frame's lines and text flat with
// GDI+, leaves filled faces and lighting out, and answers picks by testing what the program draws
// for a pick against the pick box, so that picking and snapping work.
namespace TALLENEX.Shared.Graphics3D
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;
    using TALLENEX.Shared.Geometry;

    /// <summary>
    /// The renderer: its drawing interface, its factory and its global settings.
    /// </summary>
    public static class Render
    {
        private static readonly RenderImpl msImpl = new RenderImpl();
        private static readonly RenderFactory msFactory = new RenderFactory();
        private static readonly EffectsManager msEffectsManager = new EffectsManager();

        /// <summary>
        /// How solids are drawn.
        /// </summary>
        public enum DrawMode
        {
            Wireframe,
            DrawLayer,
            Fill
        }

        /// <summary>
        /// Corners of a view for the axis marker and the view cube.
        /// </summary>
        public enum AxisPosition
        {
            TopRight,
            BottomLeft,
            BottomRight
        }

        /// <summary>
        /// The end of a line drawn with DrawLineWithArrowHead.
        /// </summary>
        public enum ArrowHeadStyle
        {
            None,
            ArrowHead,
            Open,
            Both
        }

        /// <summary>
        /// How text is drawn: at a fixed pixel size, or stretched with the view.
        /// </summary>
        public enum TextType
        {
            Standard,
            Anisotropic2D
        }

        /// <summary>
        /// The drawing interface of the renderer.
        /// </summary>
        public static RenderImpl Impl
        {
            get { return msImpl; }
        }

        /// <summary>
        /// Makes cameras and lights for the renderer.
        /// </summary>
        public static RenderFactory Factory
        {
            get { return msFactory; }
        }

        public static EffectsManager EffectsManager
        {
            get { return msEffectsManager; }
        }

        /// <summary>
        /// How solids are drawn; one setting shared by all views.
        /// </summary>
        public static DrawMode CurrentDrawMode { get; set; }
    }

    /// <summary>
    /// Makes the renderer's cameras and lights.
    /// </summary>
    public sealed class RenderFactory
    {
        internal RenderFactory()
        {
        }

        public Camera CreateCamera()
        {
            return new Camera();
        }

        public DirectionalLight CreateDirectionalLight()
        {
            return new DirectionalLight();
        }
    }

    /// <summary>
    /// The immediate-mode drawing interface. Drawing happens while a view raises its draw event
    /// or runs a pick; at other times there is no view and drawing calls do nothing. Positions go
    /// through the matrices pushed with MultMatrix; names pushed with PushName label what a pick
    /// hits.
    /// </summary>
    public sealed class RenderImpl
    {
        /// <summary>
        /// Default arrow head size of DrawLineWithArrowHead, in pixels.
        /// </summary>
        private const float msArrowPixels = 10f;

        private View3DControl mView;
        private Graphics mGraphics;
        private PickState mPick;
        private List<Matrix4> mMatrices = new List<Matrix4>();
        private Stack<int> mMatrixMarks = new Stack<int>();
        private List<uint> mNames = new List<uint>();
        private Stack<bool> mScreenSpace = new Stack<bool>();
        private Color mColor = Color.Black;
        private float mLineWidth = 1f;
        private bool mStipple;
        private bool mInPrimitive;
        private RenderConst.PrimitiveType mPrimitive;
        private List<Vector3> mPrimitiveVertices = new List<Vector3>();
        private List<Color> mPrimitiveColours = new List<Color>();
        private string mFontName = "Tahoma";
        private int mFontSize = 8;
        private Dictionary<int, Vector3> mWorldMarkers = new Dictionary<int, Vector3>();
        private int mNextWorldMarker = 1;

        internal RenderImpl()
        {
        }

        #region Frames and picks

        /// <summary>
        /// Starts drawing a frame of a view onto a graphics surface, cleared to the view's colour.
        /// </summary>
        internal void BeginFrame(View3DControl view, Graphics graphics)
        {
            Reset(view);
            mGraphics = graphics;
            mGraphics.SmoothingMode = SmoothingMode.AntiAlias;
            mGraphics.Clear(view.BackColor);
        }

        internal void EndFrame()
        {
            Reset(null);
        }

        /// <summary>
        /// Runs a pick: draw is called to draw what can be picked, and every primitive it draws is
        /// tested against a box of size pixels about a window position (origin bottom left).
        /// </summary>
        internal PickResult RunPick(View3DControl view, Vector2 position, Vector2 size, Action draw)
        {
            View3DControl previousView = mView;
            Graphics previousGraphics = mGraphics;
            PickState previousPick = mPick;
            Reset(view);
            mPick = new PickState(position, size);
            try
            {
                draw();
                return mPick.Result;
            }
            finally
            {
                Reset(previousView);
                mGraphics = previousGraphics;
                mPick = previousPick;
            }
        }

        /// <summary>
        /// Fills the whole view with a colour, as a background does.
        /// </summary>
        internal void FillView(View3DControl view, Color color)
        {
            if (mGraphics != null && view == mView)
            {
                mGraphics.Clear(color);
            }
        }

        private void Reset(View3DControl view)
        {
            mView = view;
            mGraphics = null;
            mPick = null;
            mMatrices.Clear();
            mMatrixMarks.Clear();
            mNames.Clear();
            mScreenSpace.Clear();
            mInPrimitive = false;
            mPrimitiveVertices.Clear();
            mPrimitiveColours.Clear();
            mColor = Color.Black;
            mLineWidth = 1f;
            mStipple = false;
        }

        #endregion

        #region Queries

        /// <summary>
        /// Where a position shows in the view, in client pixels from the top left.
        /// </summary>
        public Point GetClientPosition(Vector3 position)
        {
            Vector3 w = ToWindow(position);
            return new Point((int)Math.Round(w.X), (int)Math.Round(ViewHeight - w.Y));
        }

        /// <summary>
        /// The rectangle, in client pixels from the top left, that text drawn at a position with
        /// the given alignment covers.
        /// </summary>
        public Rectangle GetTextRectangle(Vector3 position, string text, FontManager.HorizontalAlignment horizontal, FontManager.VerticalAlignment vertical)
        {
            Point at = GetClientPosition(position);
            using (Font font = CreateFont())
            {
                Size size = TextRenderer.MeasureText(text ?? string.Empty, font);
                return Align(new PointF(at.X, at.Y), size, horizontal, vertical);
            }
        }

        /// <summary>
        /// The size of the view being drawn, in pixels.
        /// </summary>
        public Size GetViewPortSize()
        {
            return CurrentView.ClientSize;
        }

        #endregion

        #region State

        public void ApplyLightingRig(List<Light> lights, Color ambient)
        {
        }

        /// <summary>
        /// Sets the surface material; the stand-in does no lighting.
        /// </summary>
        public void ApplyMaterial(Image texture, double opacity, Image bumpMap, Color specular, int shininess)
        {
        }

        public void SetAmbientLight(Color color)
        {
        }

        public void SetLightingEnabled(bool enabled)
        {
        }

        public void SetBlendMode(RenderConst.BlendMode mode)
        {
        }

        public void SetClearDepth(double depth)
        {
        }

        public void ClearBuffer(RenderConst.DrawBufferBit buffer)
        {
        }

        public void SetCullFace(RenderConst.CullFace cull)
        {
        }

        public void SetDepthFunction(RenderConst.Function function)
        {
        }

        public void EnableDepthStencilState(RenderConst.DepthStencilState state)
        {
        }

        public void DisableDepthStencilState(RenderConst.DepthStencilState state)
        {
        }

        /// <summary>
        /// Sets the depth offset for what follows; the stand-in has no depth buffer.
        /// </summary>
        public void SetZOffset(RenderConst.ZOffset offset, Vector3 centre)
        {
        }

        public void EnableLineDrawState(RenderConst.LineDrawState state)
        {
            if (state == RenderConst.LineDrawState.Stipple)
            {
                mStipple = true;
            }
        }

        public void DisableLineDrawState(RenderConst.LineDrawState state)
        {
            if (state == RenderConst.LineDrawState.Stipple)
            {
                mStipple = false;
            }
        }

        /// <summary>
        /// Sets the stipple pattern; the stand-in draws any stipple as a plain dash.
        /// </summary>
        public void SetLineStipplePattern(int factor, int pattern)
        {
        }

        public void SetLineWidth(float width)
        {
            mLineWidth = width;
        }

        public void SetColor(Color color)
        {
            mColor = color;
        }

        public void SetFontAndSize(string fontName, int size)
        {
            mFontName = fontName;
            mFontSize = size;
        }

        /// <summary>
        /// Puts line width and stipple back to their defaults.
        /// </summary>
        public void ResetRenderStates()
        {
            mLineWidth = 1f;
            mStipple = false;
        }

        #endregion

        #region Matrices, names and screen space

        public void PushMatrix()
        {
            mMatrixMarks.Push(mMatrices.Count);
        }

        public void PopMatrix()
        {
            if (mMatrixMarks.Count > 0)
            {
                int count = mMatrixMarks.Pop();
                mMatrices.RemoveRange(count, mMatrices.Count - count);
            }
        }

        /// <summary>
        /// Applies a transform to everything drawn after it, inside the transforms already applied.
        /// </summary>
        public void MultMatrix(Matrix4 matrix)
        {
            mMatrices.Add(matrix);
        }

        public void PushName(uint name)
        {
            mNames.Add(name);
        }

        public void PopName()
        {
            if (mNames.Count > 0)
            {
                mNames.RemoveAt(mNames.Count - 1);
            }
        }

        /// <summary>
        /// Makes 2D positions pixels of the view, Y up: from the bottom left corner when
        /// cornerOrigin is true, from the middle of the view when it is false.
        /// </summary>
        public void PushScreenSpace(bool cornerOrigin)
        {
            mScreenSpace.Push(cornerOrigin);
        }

        public void PopScreenSpace()
        {
            if (mScreenSpace.Count > 0)
            {
                mScreenSpace.Pop();
            }
        }

        #endregion

        #region Primitives

        public void BeginPrimitive(RenderConst.PrimitiveType type)
        {
            mInPrimitive = true;
            mPrimitive = type;
            mPrimitiveVertices.Clear();
            mPrimitiveColours.Clear();
        }

        public void Vertex3(double x, double y, double z)
        {
            Vertex3(new Vector3(x, y, z));
        }

        public void Vertex3(Vector3 position)
        {
            if (mInPrimitive)
            {
                mPrimitiveVertices.Add(position);
                mPrimitiveColours.Add(mColor);
            }
        }

        public void EndPrimitive()
        {
            if (!mInPrimitive)
            {
                return;
            }
            mInPrimitive = false;
            List<Vector3> v = mPrimitiveVertices;
            List<Color> c = mPrimitiveColours;
            switch (mPrimitive)
            {
                case RenderConst.PrimitiveType.PRMTV_LINES:
                    for (int i = 0; i + 1 < v.Count; i += 2)
                    {
                        SubmitLine(v[i], v[i + 1], c[i]);
                    }
                    break;
                case RenderConst.PrimitiveType.PRMTV_POLYLINE:
                    for (int i = 0; i + 1 < v.Count; i++)
                    {
                        SubmitLine(v[i], v[i + 1], c[i]);
                    }
                    break;
                case RenderConst.PrimitiveType.PRMTV_TRIANGLES:
                    for (int i = 0; i + 2 < v.Count; i += 3)
                    {
                        SubmitTriangle(v[i], v[i + 1], v[i + 2], c[i]);
                    }
                    break;
            }
            v.Clear();
            c.Clear();
        }

        public void DrawPoint(Vector3 position)
        {
            if (mPick != null)
            {
                Vector3 w = ToWindow(position);
                mPick.TestPoint(w, mNames);
            }
        }

        public void DrawLine3d(Vector3 start, Vector3 end)
        {
            SubmitLine(start, end, mColor);
        }

        public void DrawLine2d(Vector2 start, Vector2 end)
        {
            SubmitLine(From2D(start), From2D(end), mColor);
        }

        /// <summary>
        /// A line with an arrow head of arrowSize pixels at either end, as the styles say.
        /// </summary>
        public void DrawLineWithArrowHead(Vector3 start, Vector3 end, Render.ArrowHeadStyle startStyle, Render.ArrowHeadStyle endStyle, Color color, float lineWidth = 1f, float arrowSize = msArrowPixels)
        {
            float width = mLineWidth;
            mLineWidth = lineWidth;
            SubmitLine(start, end, color);
            double size = arrowSize * WorldPerPixel;
            Vector3 along = (end - start).GetNormalizedCopy();
            if (startStyle != Render.ArrowHeadStyle.None)
            {
                SubmitArrowHead(start + (along * size), start, size, color);
            }
            if (endStyle != Render.ArrowHeadStyle.None)
            {
                SubmitArrowHead(end - (along * size), end, size, color);
            }
            mLineWidth = width;
        }

        /// <summary>
        /// An arrow head of the given size from a point on its axis to its tip.
        /// </summary>
        public void DrawArrowHead(Vector3 from, Vector3 tip, double size)
        {
            Vector3 along = (tip - from).GetNormalizedCopy();
            SubmitArrowHead(tip - (along * size), tip, size, mColor);
        }

        /// <summary>
        /// A cone from a round base about basePoint to a tip length along direction.
        /// </summary>
        public void DrawCone(Vector3 basePoint, Vector3 direction, double length, double width, Color color)
        {
            Vector3 along = direction.GetNormalizedCopy();
            Vector3 tip = basePoint + (along * length);
            Vector3 u = Perpendicular(along);
            Vector3 v = Camera.Cross(along, u);
            const int sides = 12;
            for (int i = 0; i < sides; i++)
            {
                double a0 = (2.0 * Math.PI * i) / sides;
                double a1 = (2.0 * Math.PI * (i + 1)) / sides;
                Vector3 p0 = basePoint + (u * (Math.Cos(a0) * width * 0.5)) + (v * (Math.Sin(a0) * width * 0.5));
                Vector3 p1 = basePoint + (u * (Math.Cos(a1) * width * 0.5)) + (v * (Math.Sin(a1) * width * 0.5));
                SubmitTriangle(p0, p1, tip, color);
                SubmitTriangle(p1, p0, basePoint, color);
                if (i % 3 == 0)
                {
                    SubmitLine(p0, tip, color);
                }
            }
        }

        public void DrawBoxOutline(Box box, Color color)
        {
            Vector3[] c = Corners(box);
            int[,] edges = { { 0, 1 }, { 1, 3 }, { 3, 2 }, { 2, 0 }, { 4, 5 }, { 5, 7 }, { 7, 6 }, { 6, 4 }, { 0, 4 }, { 1, 5 }, { 2, 6 }, { 3, 7 } };
            for (int i = 0; i < 12; i++)
            {
                SubmitLine(c[edges[i, 0]], c[edges[i, 1]], color);
            }
        }

        public void DrawBoxSolid(Box box, Color color)
        {
            Vector3[] c = Corners(box);
            int[,] quads = { { 0, 2, 3, 1 }, { 4, 5, 7, 6 }, { 0, 1, 5, 4 }, { 2, 6, 7, 3 }, { 0, 4, 6, 2 }, { 1, 3, 7, 5 } };
            for (int i = 0; i < 6; i++)
            {
                SubmitTriangle(c[quads[i, 0]], c[quads[i, 1]], c[quads[i, 2]], color);
                SubmitTriangle(c[quads[i, 0]], c[quads[i, 2]], c[quads[i, 3]], color);
            }
        }

        /// <summary>
        /// A filled rectangle between two corners, in 2D.
        /// </summary>
        public void DrawShapeRectangle(Vector2 corner1, Vector2 corner2, Color color, double depth)
        {
            Vector3 a = From2D(corner1);
            Vector3 c = From2D(corner2);
            Vector3 b = new Vector3(c.X, a.Y, a.Z);
            Vector3 d = new Vector3(a.X, c.Y, a.Z);
            SubmitTriangle(a, b, c, color);
            SubmitTriangle(a, c, d, color);
        }

        /// <summary>
        /// The border of a rectangle between two corners, in 2D.
        /// </summary>
        public void DrawRectangleBorder(Vector2 corner1, Vector2 corner2, Color color, double depth)
        {
            Vector3 a = From2D(corner1);
            Vector3 c = From2D(corner2);
            Vector3 b = new Vector3(c.X, a.Y, a.Z);
            Vector3 d = new Vector3(a.X, c.Y, a.Z);
            SubmitLine(a, b, color);
            SubmitLine(b, c, color);
            SubmitLine(c, d, color);
            SubmitLine(d, a, color);
        }

        public void DrawTriangle2d(Vector2 a, Vector2 b, Vector2 c, Color color)
        {
            SubmitTriangle(From2D(a), From2D(b), From2D(c), color);
        }

        /// <summary>
        /// A small marker of the world axes in a corner of the view: X red, Y green, Z blue.
        /// </summary>
        public void DrawAxis(Render.AxisPosition position, int size)
        {
            if (mGraphics == null || mView == null)
            {
                return;
            }
            Camera camera = mView.Camera;
            float length = 30f * Math.Max(1, size);
            float margin = length + 10f;
            Size client = mView.ClientSize;
            PointF origin;
            switch (position)
            {
                case Render.AxisPosition.TopRight: origin = new PointF(client.Width - margin, margin); break;
                case Render.AxisPosition.BottomRight: origin = new PointF(client.Width - margin, client.Height - margin); break;
                default: origin = new PointF(margin, client.Height - margin); break;
            }
            Vector3 zero = camera.ToWindow(Vector3.Zero);
            Vector3[] axes = { Vector3.XAxis, Vector3.YAxis, Vector3.ZAxis };
            Color[] colours = { Color.Red, Color.Green, Color.Blue };
            for (int i = 0; i < 3; i++)
            {
                Vector3 d = camera.ToWindow(axes[i] * (camera.Scale * 0.1)) - zero;
                double l = Math.Sqrt((d.X * d.X) + (d.Y * d.Y));
                PointF tip = (l < 1e-9) ? origin : new PointF(origin.X + (float)(d.X / l * length), origin.Y - (float)(d.Y / l * length));
                using (Pen pen = new Pen(colours[i], 2f))
                {
                    mGraphics.DrawLine(pen, origin, tip);
                }
            }
        }

        #endregion

        #region Text

        public void DrawText(Vector2 position, string text, Render.TextType type, FontManager.HorizontalAlignment horizontal, FontManager.VerticalAlignment vertical)
        {
            PaintText(From2D(position), text, mColor, horizontal, vertical, Color.Empty, Color.Empty);
        }

        public void DrawText(Vector3 position, string text, Render.TextType type, FontManager.HorizontalAlignment horizontal, FontManager.VerticalAlignment vertical)
        {
            PaintText(position, text, mColor, horizontal, vertical, Color.Empty, Color.Empty);
        }

        /// <summary>
        /// Text on a filled, bordered box. The stand-in has no depth buffer, so depthTested
        /// changes nothing.
        /// </summary>
        public void DrawTextWithBox(Vector3 position, string text, FontManager.HorizontalAlignment horizontal, FontManager.VerticalAlignment vertical, Color textColor, Color backColor, Color borderColor, bool depthTested)
        {
            PaintText(position, text, textColor, horizontal, vertical, backColor, borderColor);
        }

        /// <summary>
        /// Text laid flat in the scene at a position, its lines along up and its reading direction
        /// along forward, fitted into a box of the given size. The stand-in writes it facing the
        /// viewer, centred on the position.
        /// </summary>
        public void DrawVectorTextWithinBounds(string text, Color color, Vector3 position, Vector2 size, Vector3 up, Vector3 forward)
        {
            PaintText(position, text, color, FontManager.HorizontalAlignment.Centre, FontManager.VerticalAlignment.Centre, Color.Empty, Color.Empty);
        }

        /// <summary>
        /// Text laid flat in the scene from a position along right and up, each character scale in
        /// size. The stand-in writes it facing the viewer from the position.
        /// </summary>
        public void DrawVectorTextUsingScale(string text, Color color, Vector2 scale, Vector3 position, Vector3 right, Vector3 up)
        {
            PaintText(position, text, color, FontManager.HorizontalAlignment.Left, FontManager.VerticalAlignment.Top, Color.Empty, Color.Empty);
        }

        #endregion

        #region Debug markers

        /// <summary>
        /// Adds a marker at a world position and returns its number for DebugRemovedWorldMarker.
        /// </summary>
        public int DebugAddWorldMarkerSphere(Vector3 position, Color color, int size)
        {
            int id = mNextWorldMarker++;
            mWorldMarkers.Add(id, position);
            return id;
        }

        public void DebugRemovedWorldMarker(int id)
        {
            mWorldMarkers.Remove(id);
        }

        #endregion

        #region Submission

        /// <summary>
        /// A line in the current space: drawn in a frame, tested in a pick.
        /// </summary>
        internal void SubmitLine(Vector3 start, Vector3 end, Color color)
        {
            if (mView == null)
            {
                return;
            }
            Vector3 a = ToWindow(start);
            Vector3 b = ToWindow(end);
            if (mPick != null)
            {
                mPick.TestLine(a, b, mNames);
            }
            else if (mGraphics != null && color.A > 0)
            {
                using (Pen pen = new Pen(color, Math.Max(1f, mLineWidth)))
                {
                    if (mStipple)
                    {
                        pen.DashStyle = DashStyle.Dash;
                    }
                    float h = ViewHeight;
                    mGraphics.DrawLine(pen, (float)a.X, h - (float)a.Y, (float)b.X, h - (float)b.Y);
                }
            }
        }

        /// <summary>
        /// A filled triangle in the current space: tested in a pick; frames leave fills out.
        /// </summary>
        internal void SubmitTriangle(Vector3 a, Vector3 b, Vector3 c, Color color)
        {
            if (mView == null || mPick == null)
            {
                return;
            }
            mPick.TestTriangle(ToWindow(a), ToWindow(b), ToWindow(c), mNames);
        }

        private void SubmitArrowHead(Vector3 baseCentre, Vector3 tip, double size, Color color)
        {
            Vector3 along = tip - baseCentre;
            Vector3 across = Camera.Cross(along, mView != null ? mView.Camera.Forward : Vector3.ZAxis);
            if (across.Length() < 1e-12)
            {
                across = Perpendicular(along);
            }
            across = across.GetNormalizedCopy() * (size * 0.35);
            SubmitLine(baseCentre + across, tip, color);
            SubmitLine(baseCentre - across, tip, color);
            SubmitTriangle(baseCentre + across, tip, baseCentre - across, color);
        }

        private void PaintText(Vector3 position, string text, Color color, FontManager.HorizontalAlignment horizontal, FontManager.VerticalAlignment vertical, Color back, Color border)
        {
            if (mGraphics == null || mView == null || string.IsNullOrEmpty(text))
            {
                return;
            }
            Vector3 w = ToWindow(position);
            using (Font font = CreateFont())
            {
                Size size = TextRenderer.MeasureText(text, font);
                Rectangle box = Align(new PointF((float)w.X, ViewHeight - (float)w.Y), size, horizontal, vertical);
                if (back != Color.Empty)
                {
                    using (Brush brush = new SolidBrush(back))
                    {
                        mGraphics.FillRectangle(brush, box);
                    }
                }
                if (border != Color.Empty)
                {
                    using (Pen pen = new Pen(border))
                    {
                        mGraphics.DrawRectangle(pen, box);
                    }
                }
                TextRenderer.DrawText(mGraphics, text, font, box, color, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding);
            }
        }

        #endregion

        #region Helpers

        private View3DControl CurrentView
        {
            get
            {
                if (mView == null)
                {
                    throw new InvalidOperationException("No view is being drawn or picked.");
                }
                return mView;
            }
        }

        private float ViewHeight
        {
            get { return CurrentView.ClientSize.Height; }
        }

        /// <summary>
        /// How many world units one pixel spans at the current camera scale.
        /// </summary>
        private double WorldPerPixel
        {
            get
            {
                if (mView == null || mView.Camera == null)
                {
                    return 1.0;
                }
                return (2.0 * mView.Camera.Scale) / Math.Max(1, mView.ClientSize.Height);
            }
        }

        /// <summary>
        /// A position in window coordinates (pixels from the bottom left, and depth): through the
        /// pushed matrices and the camera, or straight through in screen space.
        /// </summary>
        private Vector3 ToWindow(Vector3 position)
        {
            View3DControl view = CurrentView;
            if (mScreenSpace.Count > 0)
            {
                if (mScreenSpace.Peek())
                {
                    return new Vector3(position.X, position.Y, 0.0);
                }
                return new Vector3(position.X + (view.ClientSize.Width * 0.5), position.Y + (view.ClientSize.Height * 0.5), 0.0);
            }
            Vector3 world = position;
            for (int i = mMatrices.Count - 1; i >= 0; i--)
            {
                world = mMatrices[i] * world;
            }
            return view.Camera.ToWindow(world);
        }

        private static Vector3 From2D(Vector2 position)
        {
            return new Vector3(position.X, position.Y, 0.0);
        }

        private static Vector3 Perpendicular(Vector3 v)
        {
            Vector3 other = (Math.Abs(v.X) < 0.9 * v.Length()) ? Vector3.XAxis : Vector3.YAxis;
            return Camera.Cross(v, other).GetNormalizedCopy();
        }

        private static Vector3[] Corners(Box box)
        {
            Vector3[] corners = new Vector3[8];
            for (int i = 0; i < 8; i++)
            {
                corners[i] = new Vector3((i & 1) == 0 ? box.MinPoint.X : box.MaxPoint.X, (i & 2) == 0 ? box.MinPoint.Y : box.MaxPoint.Y, (i & 4) == 0 ? box.MinPoint.Z : box.MaxPoint.Z);
            }
            return corners;
        }

        private Font CreateFont()
        {
            return new Font(mFontName, Math.Max(1, mFontSize), GraphicsUnit.Point);
        }

        /// <summary>
        /// A rectangle of the given size placed about a point (top-left origin) by the alignment.
        /// </summary>
        private static Rectangle Align(PointF at, Size size, FontManager.HorizontalAlignment horizontal, FontManager.VerticalAlignment vertical)
        {
            float x = at.X;
            if (horizontal == FontManager.HorizontalAlignment.Centre)
            {
                x -= size.Width / 2f;
            }
            else if (horizontal == FontManager.HorizontalAlignment.Right)
            {
                x -= size.Width;
            }
            float y = at.Y;
            if (vertical == FontManager.VerticalAlignment.Centre)
            {
                y -= size.Height / 2f;
            }
            return new Rectangle((int)Math.Round(x), (int)Math.Round(y), size.Width, size.Height);
        }

        #endregion

        /// <summary>
        /// The box of a pick and the hits found in it.
        /// </summary>
        private sealed class PickState
        {
            private double mLeft;
            private double mRight;
            private double mBottom;
            private double mTop;
            private Vector2 mCentre;
            private PickResult mResult = new PickResult();

            internal PickState(Vector2 centre, Vector2 size)
            {
                mCentre = centre;
                mLeft = centre.X - (Math.Abs(size.X) * 0.5);
                mRight = centre.X + (Math.Abs(size.X) * 0.5);
                mBottom = centre.Y - (Math.Abs(size.Y) * 0.5);
                mTop = centre.Y + (Math.Abs(size.Y) * 0.5);
            }

            internal PickResult Result
            {
                get { return mResult; }
            }

            internal void TestPoint(Vector3 p, List<uint> names)
            {
                if (p.X >= mLeft && p.X <= mRight && p.Y >= mBottom && p.Y <= mTop)
                {
                    mResult.AddHit(names, p.Z);
                }
            }

            internal void TestLine(Vector3 a, Vector3 b, List<uint> names)
            {
                double depth;
                if (ClipLine(a, b, out depth))
                {
                    mResult.AddHit(names, depth);
                }
            }

            /// <summary>
            /// A triangle is hit when it covers the pick centre (at its depth there) or when any of
            /// its sides crosses the box.
            /// </summary>
            internal void TestTriangle(Vector3 a, Vector3 b, Vector3 c, List<uint> names)
            {
                double area = Cross(a, b, c.X, c.Y);
                if (Math.Abs(area) > 1e-12)
                {
                    double wa = Cross(b, c, mCentre.X, mCentre.Y) / area;
                    double wb = Cross(c, a, mCentre.X, mCentre.Y) / area;
                    double wc = Cross(a, b, mCentre.X, mCentre.Y) / area;
                    if (wa >= 0.0 && wb >= 0.0 && wc >= 0.0)
                    {
                        mResult.AddHit(names, (wa * a.Z) + (wb * b.Z) + (wc * c.Z));
                        return;
                    }
                }
                double best = double.PositiveInfinity;
                double depth;
                if (ClipLine(a, b, out depth))
                {
                    best = Math.Min(best, depth);
                }
                if (ClipLine(b, c, out depth))
                {
                    best = Math.Min(best, depth);
                }
                if (ClipLine(c, a, out depth))
                {
                    best = Math.Min(best, depth);
                }
                if (!double.IsPositiveInfinity(best))
                {
                    mResult.AddHit(names, best);
                }
            }

            private static double Cross(Vector3 a, Vector3 b, double x, double y)
            {
                return ((b.X - a.X) * (y - a.Y)) - ((b.Y - a.Y) * (x - a.X));
            }

            /// <summary>
            /// Clips a segment to the box (Liang-Barsky); gives the nearer depth of what is left.
            /// </summary>
            private bool ClipLine(Vector3 a, Vector3 b, out double depth)
            {
                depth = 0.0;
                double t0 = 0.0;
                double t1 = 1.0;
                double dx = b.X - a.X;
                double dy = b.Y - a.Y;
                double[] p = { -dx, dx, -dy, dy };
                double[] q = { a.X - mLeft, mRight - a.X, a.Y - mBottom, mTop - a.Y };
                for (int i = 0; i < 4; i++)
                {
                    if (p[i] == 0.0)
                    {
                        if (q[i] < 0.0)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        double r = q[i] / p[i];
                        if (p[i] < 0.0)
                        {
                            t0 = Math.Max(t0, r);
                        }
                        else
                        {
                            t1 = Math.Min(t1, r);
                        }
                    }
                }
                if (t0 > t1)
                {
                    return false;
                }
                double d0 = a.Z + ((b.Z - a.Z) * t0);
                double d1 = a.Z + ((b.Z - a.Z) * t1);
                depth = Math.Min(d0, d1);
                return true;
            }
        }
    }
}
