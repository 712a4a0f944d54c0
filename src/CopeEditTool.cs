/*
 * Provides a mouse tool for picking copes in the parent cam control's piece view. Activating it
 * disables the holes view's select-all tool, shows the cope prompt, clears the selection and opens
 * the cope edit panel. Deactivating it re-enables select-all, clears the selection and closes the
 * panel. Each click picks the cope under the cursor and refreshes the edit panel.
 */
using System.Windows.Forms;

//Drawing
using System.Drawing;
using TALLENEX.Applications.Cam.Controls;

namespace TALLENEX.Applications.Cam
{
	public class CopeEditTool : UserTool
	{
		/// <summary>
		/// Members below test this for null before using it.
		/// </summary>
		public CamControl CamParent { get { return mParentControl; } }

		private void CoordsEditor_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return || e.KeyCode == Keys.Return)
			{
			}
			else if (e.KeyCode == Keys.Escape)
			{
			}
		}

		public override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
		{
			CamControl cam = CamParent;
			if (cam != null && cam.PieceView != null)
			{
				CopeParameters OriginalCopeToActivate = cam.PieceView.Cope.SelectedParameters;
				// A zero-size rectangle at the click point, in drawing coordinates, so the pick
				// tests a single point.
				RectangleF PickRectangle = new RectangleF(cam.PointToDrawing(e.Location), SizeF.Empty);

				// The cope's selected parameters are read back right after this pick to see what
				// was hit.
				CamParent.PieceView.PickCopes(PickRectangle, View2DControl.PickType.Point);
				CopeParameters SelectedCopeParam = CamParent.PieceView.Cope.SelectedParameters;

				if (SelectedCopeParam == null)
				{
					CamParent.CopeEditControl.UpdateSelectedObject(false);//just clear the selected object in the edit control
				}
				else
				{
					CamParent.CopeEditControl.UpdateSelectedObject(false);
				}

				// Raised on every click that reaches this branch, whether or not a cope was hit.
				cam.OnSelectionChanged();
			}
		}

		public override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
		{
		}

		public override void Draw(Graphics graphics)
		{
		}
		public override void OnToolActivate()
		{
			base.OnToolActivate();

			mCoordsEditor.KeyDown += new KeyEventHandler(CoordsEditor_KeyDown);
			if (CamParent != null)
			{
				if (CamParent.HolesViewControl != null)
					CamParent.HolesViewControl.SetSelectAllToolEnabled(false);

				CamParent.SetStatusText(CamViewerStrings.CopeToolPrompt);
				// Clears any earlier selection so the cope tool starts with nothing picked.
				CamParent.DeselectEverything();
				CamParent.ShowCopeEditControl();
			}
		}
		public override void OnToolDeactivate()
		{
			base.OnToolDeactivate();
			if (CamParent != null)
			{
				if (CamParent.HolesViewControl != null)
					CamParent.HolesViewControl.SetSelectAllToolEnabled(true);

				CamParent.DeselectEverything();
				CamParent.CloseCopeEditControl();
			}
		}
	}
}
