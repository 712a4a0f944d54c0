// Stand-in for the 3D renderer's camera (TALLENEX.Shared.Graphics3D): Camera, the CameraSetup
// snapshot of one, and the CameraPath that animates one between key frames. The camera is an
// orthographic one in a Z-up world.
namespace TALLENEX.Shared.Graphics3D
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using TALLENEX.Shared.Geometry;

    /// <summary>
    /// An orthographic camera looking at a target point. Scale is half the height of the view in
    /// world units. Window positions have their origin at the bottom left, and depths run from 0
    /// at the near plane to 1 at the far plane.
    /// </summary>
    public class Camera
    {
        /// <summary>
        /// The directions a camera can be turned to. In this Z-up world Top looks down -Z, Front
        /// looks along +Y and Right along -X. A view named after two sides looks mostly from the
        /// first and partly from the second, from above. Unknown leaves the camera as it is.
        /// </summary>
        public enum StandardView
        {
            Unknown,
            Front,
            Back,
            Left,
            Right,
            Top,
            Bot,
            LeftFront,
            LeftBack,
            RightFront,
            RightBack,
            FrontRight,
            BackRight
        }

        /// <summary>
        /// How much larger than the model the fitted view is: a tenth either way.
        /// </summary>
        private const double msFitMargin = 1.1;

        private Vector3 mTarget = Vector3.Zero;
        private Vector3 mRight = Vector3.XAxis;
        private Vector3 mUp = Vector3.YAxis;
        private Vector3 mBack = Vector3.ZAxis;
        private double mScale = 1.0;
        private double mModelRadius = 1.0;
        private int mWidth = 1;
        private int mHeight = 1;
        private Vector2 mPickPosition = Vector2.Zero;
        private CameraPath mCameraPath;

        internal Camera()
        {
            mCameraPath = new CameraPath(this);
        }

        /// <summary>
        /// Raised when the camera path is switched on, so the view can start animating it.
        /// </summary>
        internal event EventHandler PathEnabled;

        /// <summary>
        /// Half the height of the view, in world units.
        /// </summary>
        public double Scale
        {
            get { return mScale; }
        }

        /// <summary>
        /// The unit direction the camera looks in.
        /// </summary>
        public Vector3 Forward
        {
            get { return -mBack; }
        }

        /// <summary>
        /// Where the camera stands: back from the target along the view direction, clear of the
        /// model.
        /// </summary>
        public Vector3 EyePosition
        {
            get { return mTarget + (mBack * EyeDistance); }
        }

        /// <summary>
        /// A copy of the camera's placement; setting it puts the camera back there.
        /// </summary>
        public CameraSetup CameraSetup
        {
            get { return new CameraSetup(mTarget, mRight, mUp, mBack, mScale, mModelRadius); }
            set
            {
                mTarget = value.Target;
                mRight = value.Right;
                mUp = value.Up;
                mBack = value.Back;
                mScale = value.Scale;
                mModelRadius = value.ModelRadius;
            }
        }

        public CameraPath CameraPath
        {
            get { return mCameraPath; }
        }

        /// <summary>
        /// Sizes the camera to a view of width by height pixels, turns it to an isometric view
        /// from the front right, above, and fits the box into the view.
        /// </summary>
        public void Initialize(int width, int height, Box box)
        {
            SetViewport(width, height);
            SetDirection(new Vector3(-1.0, 1.0, -1.0));
            UpdateModelSize(box);
            FitBox(box, false);
        }

        /// <summary>
        /// Aims the camera at the middle of the box and scales it so the box fits the view, with a
        /// margin. An empty box leaves the camera as it is.
        /// </summary>
        public void FitBox(Box box, bool animated)
        {
            if (!HasVolume(box))
            {
                return;
            }
            Vector3 centre = box.Centre;
            double halfWidth = 0.0;
            double halfHeight = 0.0;
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = new Vector3((i & 1) == 0 ? box.MinPoint.X : box.MaxPoint.X, (i & 2) == 0 ? box.MinPoint.Y : box.MaxPoint.Y, (i & 4) == 0 ? box.MinPoint.Z : box.MaxPoint.Z);
                Vector3 d = corner - centre;
                halfWidth = Math.Max(halfWidth, Math.Abs(d % mRight));
                halfHeight = Math.Max(halfHeight, Math.Abs(d % mUp));
            }
            double scale = Math.Max(halfHeight, halfWidth / Aspect) * msFitMargin;
            CameraSetup start = CameraSetup;
            mTarget = centre;
            if (scale > 0.0)
            {
                mScale = scale;
            }
            mModelRadius = Math.Max(mModelRadius, ((box.MaxPoint - box.MinPoint).Length() * 0.5));
            if (animated)
            {
                AnimateFrom(start);
            }
        }

        /// <summary>
        /// Turns the camera by a rotation of its resting frame, in which it looks down -Z with +Y
        /// up and +X to the right.
        /// </summary>
        public void SetRotation(Quaternion rotation, bool animated)
        {
            double length = Math.Sqrt((rotation.W * rotation.W) + (rotation.X * rotation.X) + (rotation.Y * rotation.Y) + (rotation.Z * rotation.Z));
            if (length == 0.0)
            {
                return;
            }
            double w = rotation.W / length;
            double x = rotation.X / length;
            double y = rotation.Y / length;
            double z = rotation.Z / length;
            CameraSetup start = CameraSetup;
            // The columns of the rotation matrix are the images of the X, Y and Z axes.
            mRight = new Vector3(1.0 - (2.0 * ((y * y) + (z * z))), 2.0 * ((x * y) + (z * w)), 2.0 * ((x * z) - (y * w)));
            mUp = new Vector3(2.0 * ((x * y) - (z * w)), 1.0 - (2.0 * ((x * x) + (z * z))), 2.0 * ((y * z) + (x * w)));
            mBack = new Vector3(2.0 * ((x * z) + (y * w)), 2.0 * ((y * z) - (x * w)), 1.0 - (2.0 * ((x * x) + (y * y))));
            if (animated)
            {
                AnimateFrom(start);
            }
        }

        /// <summary>
        /// Sets half the height of the view, in world units.
        /// </summary>
        public void SetScale(double scale, bool animated)
        {
            if (!(scale > 0.0))
            {
                return;
            }
            CameraSetup start = CameraSetup;
            mScale = scale;
            if (animated)
            {
                AnimateFrom(start);
            }
        }

        /// <summary>
        /// Tells the camera how big the model is, so it stands back far enough to see all of it.
        /// </summary>
        public void UpdateModelSize(Box box)
        {
            if (HasVolume(box))
            {
                mModelRadius = Math.Max(1e-6, (box.MaxPoint - box.MinPoint).Length() * 0.5);
            }
        }

        /// <summary>
        /// Orbits the camera round its target by a mouse movement: across the view turns it about
        /// the world Z axis, up and down tilts it, half a turn for the full width or height.
        /// </summary>
        public void Rotate(Point delta, Rectangle client)
        {
            double yaw = -Math.PI * delta.X / Math.Max(1, client.Width);
            double pitch = -Math.PI * delta.Y / Math.Max(1, client.Height);
            Turn(Vector3.ZAxis, yaw);
            Turn(mRight, pitch);
        }

        /// <summary>
        /// Slides the camera so the scene follows a mouse movement in pixels.
        /// </summary>
        public void Pan(Point delta, Rectangle client)
        {
            double perPixel = (2.0 * mScale) / Math.Max(1, client.Height);
            mTarget = mTarget - (mRight * (delta.X * perPixel)) + (mUp * (delta.Y * perPixel));
        }

        /// <summary>
        /// Zooms by a mouse movement of delta pixels in a view height pixels high: moving down the
        /// whole height shows four times as much.
        /// </summary>
        public void Zoom(int delta, int height)
        {
            mScale *= Math.Pow(2.0, (2.0 * delta) / Math.Max(1, height));
        }

        /// <summary>
        /// The world position at a depth under the position of the last pick.
        /// </summary>
        public Vector3 GetWorldPickPosition(double depth)
        {
            return FromWindow(mPickPosition.X, mPickPosition.Y, depth);
        }

        #region Internal

        internal int ViewportWidth
        {
            get { return mWidth; }
        }

        internal int ViewportHeight
        {
            get { return mHeight; }
        }

        /// <summary>
        /// The window position (origin bottom left) of the last pick.
        /// </summary>
        internal Vector2 PickPosition
        {
            get { return mPickPosition; }
            set { mPickPosition = value; }
        }

        internal void SetViewport(int width, int height)
        {
            mWidth = Math.Max(1, width);
            mHeight = Math.Max(1, height);
        }

        /// <summary>
        /// A world point in window coordinates: X and Y in pixels from the bottom left, Z the depth.
        /// </summary>
        internal Vector3 ToWindow(Vector3 world)
        {
            Vector3 d = world - mTarget;
            double halfHeight = mScale;
            double halfWidth = mScale * Aspect;
            double x = (((d % mRight) / halfWidth) + 1.0) * 0.5 * mWidth;
            double y = (((d % mUp) / halfHeight) + 1.0) * 0.5 * mHeight;
            double near = NearDistance;
            double depth = ((EyeDistance - (d % mBack)) - near) / (FarDistance - near);
            return new Vector3(x, y, depth);
        }

        /// <summary>
        /// The world point at a window position and depth.
        /// </summary>
        internal Vector3 FromWindow(double x, double y, double depth)
        {
            double halfHeight = mScale;
            double halfWidth = mScale * Aspect;
            double right = (((x / mWidth) * 2.0) - 1.0) * halfWidth;
            double up = (((y / mHeight) * 2.0) - 1.0) * halfHeight;
            double near = NearDistance;
            double back = EyeDistance - (near + (depth * (FarDistance - near)));
            return mTarget + (mRight * right) + (mUp * up) + (mBack * back);
        }

        /// <summary>
        /// Turns the camera to a standard view, keeping its target and scale.
        /// </summary>
        internal void SetStandardView(StandardView view, bool animated)
        {
            Vector3 forward;
            switch (view)
            {
                case StandardView.Top: forward = new Vector3(0.0, 0.0, -1.0); break;
                case StandardView.Bot: forward = new Vector3(0.0, 0.0, 1.0); break;
                case StandardView.Front: forward = new Vector3(0.0, 1.0, 0.0); break;
                case StandardView.Back: forward = new Vector3(0.0, -1.0, 0.0); break;
                case StandardView.Right: forward = new Vector3(-1.0, 0.0, 0.0); break;
                case StandardView.Left: forward = new Vector3(1.0, 0.0, 0.0); break;
                case StandardView.LeftFront: forward = new Vector3(2.0, 1.0, -1.0); break;
                case StandardView.LeftBack: forward = new Vector3(2.0, -1.0, -1.0); break;
                case StandardView.RightFront: forward = new Vector3(-2.0, 1.0, -1.0); break;
                case StandardView.RightBack: forward = new Vector3(-2.0, -1.0, -1.0); break;
                case StandardView.FrontRight: forward = new Vector3(-1.0, 2.0, -1.0); break;
                case StandardView.BackRight: forward = new Vector3(-1.0, -2.0, -1.0); break;
                default: return;
            }
            CameraSetup start = CameraSetup;
            SetDirection(forward);
            if (animated)
            {
                AnimateFrom(start);
            }
        }

        /// <summary>
        /// Makes a rectangle of the view, in window coordinates, fill the view.
        /// </summary>
        internal void ZoomToWindow(Rectangle window)
        {
            if (window.Width <= 0 || window.Height <= 0)
            {
                return;
            }
            double depth = (EyeDistance - NearDistance) / (FarDistance - NearDistance);
            mTarget = FromWindow(window.X + (window.Width * 0.5), window.Y + (window.Height * 0.5), depth);
            double perPixel = (2.0 * mScale) / mHeight;
            mScale = Math.Max(window.Height * 0.5 * perPixel, (window.Width * 0.5 * perPixel) / Aspect);
        }

        #endregion

        private double Aspect
        {
            get { return (double)mWidth / mHeight; }
        }

        private double EyeDistance
        {
            get { return 3.0 * mModelRadius; }
        }

        private double NearDistance
        {
            get { return mModelRadius; }
        }

        private double FarDistance
        {
            get { return 5.0 * mModelRadius; }
        }

        private static bool HasVolume(Box box)
        {
            return box != null && box.MinPoint.X <= box.MaxPoint.X && box.MinPoint.Y <= box.MaxPoint.Y && box.MinPoint.Z <= box.MaxPoint.Z;
        }

        /// <summary>
        /// Looks along a direction with world Z as near to up as it can be.
        /// </summary>
        private void SetDirection(Vector3 forward)
        {
            Vector3 back = -forward.GetNormalizedCopy();
            Vector3 up = Vector3.ZAxis;
            if (Math.Abs(back % up) > 0.999)
            {
                // Looking straight up or down: +Y is up on the screen.
                up = Vector3.YAxis;
            }
            mBack = back;
            mRight = Cross(up, mBack).GetNormalizedCopy();
            mUp = Cross(mBack, mRight);
        }

        private void Turn(Vector3 axis, double angle)
        {
            Matrix4 rotation = Matrix4.RotationAboutAxis(Vector3.Zero, axis, angle);
            mRight = (rotation * mRight).GetNormalizedCopy();
            mUp = (rotation * mUp).GetNormalizedCopy();
            mBack = Cross(mRight, mUp).GetNormalizedCopy();
            mUp = Cross(mBack, mRight);
        }

        /// <summary>
        /// Animates from an earlier placement to the present one along the camera path.
        /// </summary>
        private void AnimateFrom(CameraSetup start)
        {
            CameraSetup end = CameraSetup;
            mCameraPath.ClearKeyFrames();
            CameraSetup = start;
            mCameraPath.AddKeyFrame();
            CameraSetup = end;
            mCameraPath.AddKeyFrame();
            CameraSetup = start;
            mCameraPath.Loop = false;
            mCameraPath.SimpleLinearInterpolationBetweenKeyframes = false;
            mCameraPath.AutoDisableAtEnd = true;
            mCameraPath.AnimationSpeedModifier = 1.0;
            mCameraPath.Time = TimeSpan.Zero;
            mCameraPath.Enabled = true;
        }

        internal void OnPathEnabled()
        {
            EventHandler handler = PathEnabled;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        internal static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3((a.Y * b.Z) - (a.Z * b.Y), (a.Z * b.X) - (a.X * b.Z), (a.X * b.Y) - (a.Y * b.X));
        }
    }

    /// <summary>
    /// A copy of where a camera is and how it is turned and scaled.
    /// </summary>
    public class CameraSetup
    {
        internal CameraSetup(Vector3 target, Vector3 right, Vector3 up, Vector3 back, double scale, double modelRadius)
        {
            Target = target;
            Right = right;
            Up = up;
            Back = back;
            Scale = scale;
            ModelRadius = modelRadius;
        }

        internal Vector3 Target { get; private set; }

        internal Vector3 Right { get; private set; }

        internal Vector3 Up { get; private set; }

        internal Vector3 Back { get; private set; }

        internal double Scale { get; private set; }

        internal double ModelRadius { get; private set; }

        /// <summary>
        /// The placement a fraction of the way from a to b.
        /// </summary>
        internal static CameraSetup Between(CameraSetup a, CameraSetup b, double fraction)
        {
            Vector3 back = (a.Back * (1.0 - fraction)) + (b.Back * fraction);
            if (back.Length() < 1e-6)
            {
                back = (fraction < 0.5) ? a.Back : b.Back;
            }
            back.Normalize();
            Vector3 up = (a.Up * (1.0 - fraction)) + (b.Up * fraction);
            up = up - (back * (up % back));
            if (up.Length() < 1e-6)
            {
                up = (fraction < 0.5) ? a.Up : b.Up;
                up = up - (back * (up % back));
            }
            up.Normalize();
            Vector3 right = Camera.Cross(up, back);
            return new CameraSetup(
                (a.Target * (1.0 - fraction)) + (b.Target * fraction),
                right,
                up,
                back,
                (a.Scale * (1.0 - fraction)) + (b.Scale * fraction),
                (a.ModelRadius * (1.0 - fraction)) + (b.ModelRadius * fraction));
        }
    }

    /// <summary>
    /// An animation of a camera through key frames, half a second apart at normal speed.
    /// </summary>
    public class CameraPath
    {
        private static readonly TimeSpan msKeyFrameInterval = TimeSpan.FromSeconds(0.5);

        private Camera mCamera;
        private List<CameraSetup> mKeyFrames = new List<CameraSetup>();
        private bool mEnabled;

        internal CameraPath(Camera camera)
        {
            mCamera = camera;
            AnimationSpeedModifier = 1.0;
        }

        /// <summary>
        /// Start again from the first key frame after the last.
        /// </summary>
        public bool Loop { get; set; }

        /// <summary>
        /// Move at an even rate between key frames, rather than easing in and out of each.
        /// </summary>
        public bool SimpleLinearInterpolationBetweenKeyframes { get; set; }

        /// <summary>
        /// Switch the path off when it reaches its last key frame.
        /// </summary>
        public bool AutoDisableAtEnd { get; set; }

        /// <summary>
        /// How fast the path plays: 1 is normal speed.
        /// </summary>
        public double AnimationSpeedModifier { get; set; }

        /// <summary>
        /// How far along the path the camera is.
        /// </summary>
        public TimeSpan Time { get; set; }

        /// <summary>
        /// Whether the path is playing, moving the camera.
        /// </summary>
        public bool Enabled
        {
            get { return mEnabled; }
            set
            {
                mEnabled = value;
                if (value)
                {
                    mCamera.OnPathEnabled();
                }
            }
        }

        public void ClearKeyFrames()
        {
            mKeyFrames.Clear();
        }

        /// <summary>
        /// Adds the camera's present placement as the next key frame.
        /// </summary>
        public void AddKeyFrame()
        {
            mKeyFrames.Add(mCamera.CameraSetup);
        }

        /// <summary>
        /// Moves the path on by an elapsed time and puts the camera where the path then is.
        /// Returns false when the path is off or has nothing left to play.
        /// </summary>
        internal bool Advance(TimeSpan elapsed)
        {
            if (!mEnabled || mKeyFrames.Count == 0)
            {
                return false;
            }
            TimeSpan duration = TimeSpan.FromTicks(msKeyFrameInterval.Ticks * (mKeyFrames.Count - 1));
            if (Time >= duration && !Loop && Time > TimeSpan.Zero)
            {
                if (AutoDisableAtEnd)
                {
                    mEnabled = false;
                }
                return false;
            }
            Time = Time + TimeSpan.FromTicks((long)(elapsed.Ticks * AnimationSpeedModifier));
            double seconds = Time.TotalSeconds;
            if (duration <= TimeSpan.Zero)
            {
                mCamera.CameraSetup = mKeyFrames[0];
            }
            else
            {
                if (Loop)
                {
                    seconds %= duration.TotalSeconds;
                }
                seconds = Math.Min(seconds, duration.TotalSeconds);
                int segment = Math.Min(mKeyFrames.Count - 2, (int)(seconds / msKeyFrameInterval.TotalSeconds));
                double fraction = (seconds - (segment * msKeyFrameInterval.TotalSeconds)) / msKeyFrameInterval.TotalSeconds;
                if (!SimpleLinearInterpolationBetweenKeyframes)
                {
                    fraction = fraction * fraction * (3.0 - (2.0 * fraction));
                }
                mCamera.CameraSetup = CameraSetup.Between(mKeyFrames[segment], mKeyFrames[segment + 1], fraction);
            }
            if (Time >= duration && !Loop && AutoDisableAtEnd)
            {
                mEnabled = false;
            }
            return true;
        }
    }
}
