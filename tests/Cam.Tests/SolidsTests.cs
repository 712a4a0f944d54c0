/*
 * Tests check the 3D view's solids for loaded pieces: that they have meshes inside the piece's
 * uncut bounds, that they are rebuilt after an edit, that they are drawn, and that measuring snaps
 * onto them. The first two tests build CamSolids straight from a PieceView loaded from a test data
 * file. The last two host the real controls in a shown form or MainWindow and switch to the 3D
 * tab. They then act through clicks, mouse events and reflection on private measuring fields.
 * Find<T> walks the control tree to reach the tab control and the 3D view.
 */
namespace TALLENEX.Applications.Cam.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using Infragistics.Win.UltraWinTabControl;
    using TALLENEX.Applications.Cam.Controls;
    using TALLENEX.Shared.Geometry;
    using TALLENEX.Shared.Graphics3D;
    using Xunit;

    /// <summary>
    /// The 3D view's solids: CamSolids builds a piece's plates and holes through Solid3D and the
    /// solid-modelling kernel, and rebuilds them after an edit; the 3D tab draws them.
    /// </summary>
    public class SolidsTests
    {
        /// <summary>
        /// Checks that the mesh has indices and that both ends of its bounding box lie within the
        /// given bounds on each axis, with 0.5 of slack; for bounds X 0..100 a box from -0.5 to
        /// 100.5 passes, but one reaching 100.6 fails.
        /// </summary>
        private static void AssertInside(RenderableSolid mesh, Box bounds)
        {
            const double tolerance = 0.5;
            Box box = mesh.GetBoundingBox(Matrix4.Identity);
            Assert.True(mesh.GetSafeIndicesList().Count > 0);
            Assert.InRange(box.MinPoint.X, bounds.MinPoint.X - tolerance, bounds.MaxPoint.X + tolerance);
            Assert.InRange(box.MaxPoint.X, bounds.MinPoint.X - tolerance, bounds.MaxPoint.X + tolerance);
            Assert.InRange(box.MinPoint.Y, bounds.MinPoint.Y - tolerance, bounds.MaxPoint.Y + tolerance);
            Assert.InRange(box.MaxPoint.Y, bounds.MinPoint.Y - tolerance, bounds.MaxPoint.Y + tolerance);
            Assert.InRange(box.MinPoint.Z, bounds.MinPoint.Z - tolerance, bounds.MaxPoint.Z + tolerance);
            Assert.InRange(box.MaxPoint.Z, bounds.MinPoint.Z - tolerance, bounds.MaxPoint.Z + tolerance);
        }

        [Theory]
        [InlineData("beam.cam", "TopFlange WebFront BotFlange")]
        [InlineData("angle.nc1", "BotFlange WebFront")]
        [InlineData("plate.nc1", "WebFront")]
        public void EachPlateAndHoleOfThePieceGetsAMeshWithinItsBounds(string file, string plates)
        {
            // The expected plates depend on the file's section: the beam has three plates, the
            // angle two and the plate one.
            PieceView pieceView = PieceView.LoadCamFile(TestSupport.DataFile(file), false, false);
            CamSolids solids = new CamSolids(pieceView);
            // The uncut bounds enclose the whole piece, so every plate and hole mesh must fit
            // inside them.
            Box bounds = pieceView.SolidModel.UnCutBounds;

            // The FaceType names are joined in list order, so this checks the order of the plates
            // as well as which ones exist.
            Assert.Equal(plates, string.Join(" ", solids.RendrablePlates.Select(x => x.FaceType)));
            foreach (CamSolids.RenderablePlate plate in solids.RendrablePlates)
            {
                AssertInside(plate.RenderableSolid, bounds);
            }
            // One hole mesh is expected per hole of the piece.
            Assert.Equal(pieceView.Holes.Count, solids.RenderableSolidsHoles.Count);
            foreach (RenderableSolid hole in solids.RenderableSolidsHoles)
            {
                AssertInside(hole, bounds);
            }
            // Each clashing hole must also be one of the hole meshes.
            Assert.All(solids.RenderableSolidsClashingHoles, x => Assert.Contains(x, solids.RenderableSolidsHoles));
            // Every scribe is drawn on exactly one plate; a beam's rear-web scribes go on its web.
            Assert.Equal(pieceView.Scribes.Count, solids.RendrablePlates.Sum(x => x.Scribes.Count));
        }

        [Fact]
        public void MeshesAreRebuiltOnlyAfterThePieceIsFlaggedAsEdited()
        {
            PieceView pieceView = PieceView.LoadCamFile(TestSupport.DataFile("beam.nc1"), false, false);
            CamSolids solids = new CamSolids(pieceView);
            // The web is the second plate of a beam, so index 1 is held to compare the same plate
            // before and after the edit.
            RenderableSolid web = solids.RendrablePlates[1].RenderableSolid;
            int holes = solids.RenderableSolidsHoles.Count;

            // Deleting a hole on the piece view alone leaves the cached meshes in place: the same
            // web object and the old hole count.
            pieceView.DeleteHole(pieceView.Holes[0]);
            Assert.Same(web, solids.RendrablePlates[1].RenderableSolid);
            Assert.Equal(holes, solids.RenderableSolidsHoles.Count);

            // Only the edit flag makes CamSolids rebuild, giving a new web mesh and one hole
            // fewer.
            solids.FlagPieceEdited();
            Assert.NotSame(web, solids.RendrablePlates[1].RenderableSolid);
            Assert.Equal(holes - 1, solids.RenderableSolidsHoles.Count);

            // Freeing the native memory leaves the managed hole list as it was.
            solids.DisposeNativeMemory();
            Assert.Equal(holes - 1, solids.RenderableSolidsHoles.Count);
        }
    
        [Fact]
        public void SwitchingToThe3DTabDrawsThePiece()
        {
            // The form is shown so the container and its 3D view are created and sized before the
            // file is loaded and drawn.
            using (Form form = new Form { Size = new Size(1000, 700) })
            {
                CamContainerControl container = new CamContainerControl { Dock = DockStyle.Fill };
                form.Controls.Add(container);
                form.Show();
                container.CamControl.LoadCamFile(TestSupport.DataFile("beam.nc1"));

                UltraTabControl tabs = Find<UltraTabControl>(container).Single();
                // Clicking the tab's button selects the 3D view as a user would.
                tabs.Tabs.Single(x => x.Key == "3D").Button.PerformClick();
                Assert.True(container.Is3DViewActive);

                // Only the 3D view that sits directly in a tab page counts, and there must be
                // exactly one.
                View3DControl view = Find<View3DControl>(container).Single(x => x.Parent is UltraTabPageControl);
                using (Bitmap image = new Bitmap(view.Width, view.Height))
                {
                    view.DrawToBitmap(image, new Rectangle(Point.Empty, image.Size));
                    // The plates' black edges lie over the blue background.
                    int dark = 0;
                    for (int x = 0; x < image.Width; x++)
                    {
                        for (int y = 0; y < image.Height; y++)
                        {
                            Color c = image.GetPixel(x, y);
                            // A pixel counts as dark only when all three channels are below 60.
                            dark += (c.R < 60 && c.G < 60 && c.B < 60) ? 1 : 0;
                        }
                    }
                    // More than 100 dark pixels shows that the plates were drawn.
                    Assert.True(dark > 100);
                }
            }
        }

        /// <summary>
        /// Measuring in 3D with the hole snap: clicking near the two web holes of beam.nc1 (v 60
        /// and v 240 at 100) snaps to their centres, 180 apart.
        /// </summary>
        [Fact]
        public void MeasuringIn3DSnapsToTheClickedHoles()
        {
            using (MainWindow window = new MainWindow("beam.nc1"))
            {
                // The measuring tool and the hole snap are chosen before the 3D tab is opened.
                window.Click("MeasureTool");
                window.Click("SnapHole");
                Find<UltraTabControl>(window.Container).Single().Tabs.Single(x => x.Key == "3D").Button.PerformClick();
                View3DControl view = Find<View3DControl>(window.Container).Single(x => x.Parent is UltraTabPageControl);
                // Repaints the view before hole centres are projected to window points.
                view.Refresh();

                // Clicks 3 pixels off each hole centre, as drawn.
                List<RenderableSolid> holes = window.View.SolidUpdater.RenderableSolidsHoles;
                Func<int, Point> near = i =>
                {
                    // Each hole's centre is the middle of its bounding box, rotated into the
                    // standard piece orientation and then projected by the camera.
                    Vector3 at = view.Camera.ToWindow(PieceTransformations.StandardPieceRotation * holes[i].GetBoundingBox(Matrix4.Identity).Centre);
                    // Window y from the camera is measured from the bottom, so it is flipped
                    // against the client height.
                    return new Point((int)at.X + 3, view.ClientRectangle.Height - (int)at.Y + 3);
                };
                // The first click sets the measure's start and the second sets its end.
                TestSupport.ClickAt(view, near(0), near(1));

                // Reads a private Vector3 field of the container by reflection; a renamed field
                // makes GetField return null and the call fails.
                Func<string, Vector3> field = name => (Vector3)typeof(CamContainerControl)
                    .GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(window.Container);
                // The two hole centres are 240 - 60 = 180 apart, checked to 3 decimal places.
                Assert.Equal(180.0, (field("mMeasureEndPos") - field("mMeasureStartPos")).Length(), 3);

                // Perpendicular snap on the web, the second plate: from a hole's centre, midway
                // through the 7.1 web, to the web face under the cursor, zoomed in so that no
                // flange is within the snap's reach.
                window.Click("SnapEdgePerpendicular");
                // This single click sets a new start at the first hole's centre.
                TestSupport.ClickAt(view, near(0));
                TestSupport.Mouse(view, "OnMouseWheel", MouseButtons.None, Point.Empty, 1200);
                Vector3 web = view.Camera.ToWindow(PieceTransformations.StandardPieceRotation * (field("mMeasureStartPos") + new Vector3(-90, 0, -1800)));
                // Moving without a button pressed updates the drag position under the
                // perpendicular snap.
                TestSupport.Mouse(view, "OnMouseMove", MouseButtons.None, new Point((int)web.X, view.ClientRectangle.Height - (int)web.Y));
                // The hole centre lies midway through the web, so the face is 7.1 / 2 = 3.55 from
                // it.
                Assert.Equal(3.55, (field("mMeasureDragPos") - field("mMeasureStartPos")).Length(), 3);
            }
        }

        /// <summary>
        /// Searches depth first, parent before children, and also looks inside a matching control;
        /// the parent itself is never returned.
        /// </summary>
        private static IEnumerable<T> Find<T>(Control parent) where T : Control
        {
            foreach (Control child in parent.Controls)
            {
                if (child is T)
                {
                    yield return (T)child;
                }
                foreach (T found in Find<T>(child))
                {
                    yield return found;
                }
            }
        }
    }
}
