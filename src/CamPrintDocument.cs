/*
 * Prints a PieceView scaled to fit the page margins. Each page body works out a uniform scale and
 * offset from the margin bounds and the view's drawing bounds, and writes them with a border
 * rectangle onto the shared PieceView. It then has the view draw itself into the page graphics.
 */
using System.Drawing.Printing;
using Infragistics.Win;
using System.Drawing;
using Infragistics.Win.Printing;
using TALLENEX.Applications.Cam.Controls;

namespace TALLENEX.Applications.Cam
{
    public class CamPrintDocument : UltraPrintDocument
    {
        private PieceView mPieceView;

        public CamPrintDocument(PieceView pieceView)
        {
            mPieceView = pieceView;
        }

        protected override void OnPrintPageBody(System.Drawing.Printing.PrintPageEventArgs e)
        {
            if (mPieceView != null) {

                // Figure out the maximum scale to fit the all the detail to the page
                float viewScale = 1;
                float viewRatio = (float)e.MarginBounds.Width / (float)e.MarginBounds.Height;
                float drawingRatio = (float)mPieceView.DrawingBounds.Width / (float)mPieceView.DrawingBounds.Height;
                // Picks the axis that limits the fit so the whole drawing fits inside the margins
                // with its aspect ratio kept. For example, margins 800x1000 (ratio 0.8) and a
                // drawing 400x200 (ratio 2) take the width branch: the scale is 800/400 = 2,
                // giving an 800x400 image that fits within the 1000 height.
                if (viewRatio < drawingRatio)
                    viewScale = ((float)e.MarginBounds.Width) / (float)mPieceView.DrawingBounds.Width;
                else
                    viewScale = ((float)e.MarginBounds.Height) / (float)mPieceView.DrawingBounds.Height;
                // Set the view offset
                PointF viewOffset = mPieceView.DrawingBounds.GetCentre();
                // Adjust for the viewScale
                viewOffset.X -= (e.MarginBounds.Width / 2f + e.MarginBounds.X) / viewScale;
                // The margin centre in page units, (X + Width/2, Y + Height/2), is divided by the
                // scale to convert it to drawing units and then subtracted from the drawing
                // centre.
                viewOffset.Y -= (e.MarginBounds.Height / 2f + e.MarginBounds.Y) / viewScale;
    
                // To to the PieceView
                mPieceView.ViewOffset = viewOffset;
                mPieceView.ViewScale = viewScale;

                // Set the border Rect
                PointF borderCentre = mPieceView.DrawingBounds.GetCentre();
                borderCentre.X -= e.MarginBounds.Width / viewScale / 2;
                borderCentre.Y -= e.MarginBounds.Height / viewScale / 2;
                // The border is the margin area expressed in drawing units and centred on the
                // drawing centre.
                mPieceView.BorderRect = new RectangleF(borderCentre, new SizeF(e.MarginBounds.Width / viewScale, e.MarginBounds.Height / viewScale));

                // Set the draw components
                DrawComponentParts drawComponentParts = DrawComponentParts.All;
                drawComponentParts -= DrawComponentParts.BorderArea;

                // Print it
                mPieceView.DrawPiece(e.Graphics, drawComponentParts, e.MarginBounds.Width, e.MarginBounds.Height);
            }

            // The base page body still runs whether or not a PieceView was given.
            base.OnPrintPageBody(e);
        }
    }
}
