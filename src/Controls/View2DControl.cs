/*
 * A WinForms control that maps between client pixels and drawing coordinates through a
 * scale-and-offset transform. The mapping changes by fitting to bounds, windowing, panning and
 * zooming. Mouse events go to the active user tool. With Shift held, and when the tool allows view
 * changes, left or right drags pan and middle drags or the wheel zoom. Tool switching keeps one
 * previous tool that RestorePreviousTool can bring back. The mouse handlers assume mActiveUserTool
 * has been set.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using TALLENEX.Shared.Imports;
using TALLENEX.Shared.Utility;
using TALLENEX.Shared.Geometry;

namespace TALLENEX.Applications.Cam.Controls
{
	/// <summary>
	/// Generic 2D view object which performs translation/view manipulation.
	/// </summary>
	public class View2DControl : UserControl
	{
		#region Constants
		/// <summary>
		/// Scale limits: CalculateViewScale clamps to them, while Zoom rejects any change that does
		/// not fall strictly inside them.
		/// </summary>
		private const float MinViewScale = 0.01f;
		private const float MaxViewScale = 100f;
		#endregion

		#region Enumerations
		public enum PickType
		{
			Cross,
			Window,
			Point
		}

		public enum SelectionModifier
		{
			Replace,
			Add,
			Toggle
		}
		#endregion

		#region Interface.
		// View properties.
		public Matrix ViewTransform
		{
			get
			{
				// Translate is prepended, so client = (drawing - offset) * scale and the offset is
				// the drawing point at the client's top-left corner; with scale 2 and offset
				// (10,5), drawing (20,10) maps to client (20,10).
				Matrix trans = new Matrix();
				trans.Scale(mViewScale, mViewScale);
				trans.Translate(-mViewOffset.X, -mViewOffset.Y);
				return trans;
			}
		}
		public float ViewScale
		{
			get { return mViewScale; }
			set { mViewScale = value; }
		}
		public PointF ViewOffset
		{
			get { return mViewOffset; }
			set { mViewOffset = value; }
		}
		public Point Centre
		{
			get { return new Point(Width / 2, Height / 2); }
		}
		public static bool ShiftDown
		{
			// GetKeyState returns a negative value when the key's high bit is set, meaning Shift
			// is held down.
			get { return (User32_DLL.GetKeyState(User32_DLL.VK_SHIFT) < 0); }
		}
		#endregion

		#region Fields.
		// Mouse.
		private Point mLastMouseLocation = new Point();
		// View parameters.
		private float mViewScale = 1.0f;
		private PointF mViewOffset = PointF.Empty;
		// User tool stack.
		protected UserTool mActiveUserTool = null;
		protected UserTool mPrevUserTool = null;
		// Designer components.
		private System.ComponentModel.IContainer components = null;
		#endregion

		#region Initialisation and cleanup.
		public View2DControl()
		{
			InitializeComponent();
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(View2DControl));
			this.SuspendLayout();
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = AutoScaleMode.Font;
			this.DoubleBuffered = true;
			this.Name = "View2DControl";
			this.ResumeLayout(false);
		}
		#endregion

		#region User code.

		// User toolchanged event.
		public event EventHandler<UserToolChangedEventArgs> UserToolChanged;

		// Picking operation.
		public void Pick(Rectangle rect, PickType pickType, SelectionModifier selectionModifier)
		{
			OnPick(rect, pickType, selectionModifier);
		}
		protected virtual void OnPick(Rectangle rect, PickType pickType, SelectionModifier selectionModifier)
		{ }

		// Methods to compute control from drawing space, and vice versa.
		public virtual Point DrawingPointToClient(PointF point)
		{
			PointF[] points = { point };
			Matrix trans = ViewTransform;
			trans.TransformPoints(points);
			// Rounds to the nearest whole pixel instead of truncating.
			return new Point((int)Math.Round(points[0].X), (int)Math.Round(points[0].Y));
		}
		public virtual PointF PointToDrawing(Point point)
		{
			PointF[] points = { point };
			Matrix trans = ViewTransform;
			// The inverse gives drawing = client / scale + offset.
			trans.Invert();
			trans.TransformPoints(points);
			return points[0];
		}
		public virtual void PointsToDrawing(PointF[] points)
		{
			Matrix trans = ViewTransform;
			trans.Invert();
			trans.TransformPoints(points);
		}

		// Methods to position the view.
		protected void CalculateViewScale(RectangleF bounds)
		{
			// Leaves a 2-pixel margin on each side.
			float xs = (Width - 4);
			float ys = (Height - 4);
			// The view is narrower than the bounds when its aspect ratio is smaller, so width
			// limits the scale. For a 404x204 control and 100x100 bounds, 2 < 1 is false, so the
			// scale is 200/100 = 2.
			if (xs / ys < bounds.Width / bounds.Height)
			{
				mViewScale = xs / bounds.Width;
			}
			else
			{
				mViewScale = ys / bounds.Height;
			}
			// try limiting to largest square area
			while (ys > 0)
			{
				// Shrinks ys in 2-pixel steps until a height-by-height√2 area fits the width, then
				// refits to that area. In the example, ys = 200 gives xs = 282.8, which fits 400,
				// so the scale stays 2. If ys reaches 0 first, the earlier scale is kept.
				xs = ys * (float)Math.Sqrt(2);
				if (xs <= (Width - 4))
				{
					if (xs / ys < bounds.Width / bounds.Height)
					{
						mViewScale = xs / bounds.Width;
					}
					else
					{
						mViewScale = ys / bounds.Height;
					}
					break;
				}
				else
				{
					ys -= 2;
				}
			}
			mViewScale = MathHelper.Clamp(mViewScale, MinViewScale, MaxViewScale);
		}
		protected void FitView(RectangleF bounds)
		{
			CalculateViewScale(bounds);

			// Subtracts half the client size in drawing units so the bounds' centre lands at the
			// control's centre.
			mViewOffset = bounds.GetCentre();
			mViewOffset.X -= (Width / mViewScale / 2);
			mViewOffset.Y -= (Height / mViewScale / 2);

			Invalidate();
		}
		public void WindowIn(Point p1, Point p2)
		{
			// Transform points to drawing coordinates. 
			PointF[] points = { p1, p2 };
			Matrix trans = ViewTransform;
			trans.Invert();
			trans.TransformPoints(points);

			// Determine drawing bounding box.
			RectangleF bounds = new RectangleF(points[0], new SizeF());
			// Builds the drawing-space box from both picked corners before fitting the view to it.
			bounds = bounds.Expand(points[1]);

			FitView(bounds);
		}
		public void Pan(Point mouseMove)
		{
			// Dividing by the scale turns the pixel delta into drawing units, and subtracting it
			// makes the content follow the cursor.
			mViewOffset.X -= mouseMove.X / mViewScale;
			mViewOffset.Y -= mouseMove.Y / mViewScale;
			Invalidate();
		}
		public void Zoom(float ratio, Point location)
		{
			// clamp zoom ratio
			if (ratio > 0.95)
			{
				ratio = 0.95f;
			}
			else
			{
				if (ratio < -0.95)
					ratio = -0.95f;
			}

			// Compute new view scale.
			float newViewScale = mViewScale * (1.0f + ratio);
			// If the new scale falls outside the limits, the zoom is dropped entirely rather than
			// clamped.
			if((MinViewScale < newViewScale) && (newViewScale < MaxViewScale))
			{
				// Transformed mouse change.
				PointF mouseMove = new PointF(location.X * ratio, location.Y * ratio);

				// Ok to update view.
				mViewScale = newViewScale;
				// Uses the new scale so the drawing point under location stays fixed. With scale
				// 1, offset 0, x = 100 and ratio 0.5, the scale becomes 1.5 and the offset 33.33,
				// and (100 - 33.33) * 1.5 = 100.
				mViewOffset.X += mouseMove.X / mViewScale;
				mViewOffset.Y += mouseMove.Y / mViewScale;

				Invalidate();
			}
		}

		// Method to go back to previous user tool;
		public bool RestorePreviousTool()
		{
			// Clears the previous tool, so only one level can be restored. Returns false when
			// there is nothing to restore.
			UserTool oldtool = mActiveUserTool;
			if (mPrevUserTool != null)
			{
				mActiveUserTool = mPrevUserTool;
				mPrevUserTool = null;
				OnUserToolChanged(oldtool, mActiveUserTool);
				return true;
			}
			return false;
		}
		protected virtual void OnUserToolChanged(UserTool prevUserTool, UserTool newUserTool)
		{
			// Set current tool.
			if (prevUserTool != null)
				prevUserTool.OnToolDeactivate();
			if (newUserTool != null)
				newUserTool.OnToolActivate();
			Invalidate();

			// Send event.
			if (UserToolChanged != null)
			{
				UserToolChanged(this, new UserToolChangedEventArgs(prevUserTool, newUserTool));
			}
		}
		#endregion

		#region Overrides
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			// A Shift press is kept from the tool because Shift drags drive the view, but mouse up
			// and mouse move events still reach the tool.
			if (!ShiftDown)
			{
				mActiveUserTool.OnMouseDown(e);
			}
		}
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			mActiveUserTool.OnMouseUp(e);
		}
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			if (mActiveUserTool.AllowViewChange())
			{
				// The wheel delta is taken relative to the control height. A delta of 120 on a
				// 400-pixel control gives a ratio of 0.3, which multiplies the scale by 1.3.
				float ratio = ((float)e.Delta / (float)Height); // change from scroll wheel.
				Point zoomCentre;
				if (ShiftDown)
				{
					zoomCentre = Centre;
				}
				else
				{
					zoomCentre = e.Location;
				}
				Zoom(ratio, zoomCentre);
			}
		}
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			mActiveUserTool.OnMouseMove(e);
			if (mActiveUserTool.AllowViewChange() && ShiftDown)
			{
				if (e.Button == MouseButtons.Left || e.Button == MouseButtons.Middle || e.Button == MouseButtons.Right)
				{
					Point mouseMove = new System.Drawing.Point(e.Location.X - mLastMouseLocation.X, e.Location.Y - mLastMouseLocation.Y);
					// The pixel delta since the last move event sets the pan amount, or, for a
					// middle drag, the zoom ratio, so dragging down zooms in about the centre.
					if (e.Button == MouseButtons.Left || e.Button == MouseButtons.Right)
					{
						// Perform pan with shift key held down.
						Pan(mouseMove);
					}
					else
					{
						// Perform zoom.
						Zoom((float)mouseMove.Y / (float)Height, Centre);
					}
				}
			}
			// Recorded on every move, whatever the button state, so the first drag step measures
			// from the true previous position.
			mLastMouseLocation = e.Location;
		}
		#endregion
	}
}
