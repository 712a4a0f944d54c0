namespace TALLENEX.Applications.Cam.Tests
{
    using System;
    using System.IO;
    using System.Linq;
    using TALLENEX.Applications.Cam.Controls;
    using TALLENEX.Shared.Geometry;
    using TALLENEX.Shared.Graphics3D;
    using Xunit;

    /// <summary>
    /// The 3D view's solids: CamSolids builds a piece's plates and holes through Solid3D and the
    /// solid-modelling kernel, and rebuilds them after an edit.
    /// </summary>
    public class SolidsTests
    {
        private static string DataFile(string name)
        {
            for (DirectoryInfo folder = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); folder != null; folder = folder.Parent)
            {
                string path = Path.Combine(folder.FullName, "tests", "data", name);
                if (File.Exists(path))
                {
                    return path;
                }
            }
            throw new FileNotFoundException(name);
        }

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
            PieceView pieceView = PieceView.LoadCamFile(DataFile(file), false, false);
            CamSolids solids = new CamSolids(pieceView);
            Box bounds = pieceView.SolidModel.UnCutBounds;

            Assert.Equal(plates, string.Join(" ", solids.RendrablePlates.Select(x => x.FaceType)));
            foreach (CamSolids.RenderablePlate plate in solids.RendrablePlates)
            {
                AssertInside(plate.RenderableSolid, bounds);
            }
            Assert.Equal(pieceView.Holes.Count, solids.RenderableSolidsHoles.Count);
            foreach (RenderableSolid hole in solids.RenderableSolidsHoles)
            {
                AssertInside(hole, bounds);
            }
            Assert.All(solids.RenderableSolidsClashingHoles, x => Assert.Contains(x, solids.RenderableSolidsHoles));
            // Every scribe is drawn on exactly one plate; a beam's rear-web scribes go on its web.
            Assert.Equal(pieceView.Scribes.Count, solids.RendrablePlates.Sum(x => x.Scribes.Count));
        }

        [Fact]
        public void MeshesAreRebuiltOnlyAfterThePieceIsFlaggedAsEdited()
        {
            PieceView pieceView = PieceView.LoadCamFile(DataFile("beam.nc1"), false, false);
            CamSolids solids = new CamSolids(pieceView);
            RenderableSolid web = solids.RendrablePlates[1].RenderableSolid;
            int holes = solids.RenderableSolidsHoles.Count;

            pieceView.DeleteHole(pieceView.Holes[0]);
            Assert.Same(web, solids.RendrablePlates[1].RenderableSolid);
            Assert.Equal(holes, solids.RenderableSolidsHoles.Count);

            solids.FlagPieceEdited();
            Assert.NotSame(web, solids.RendrablePlates[1].RenderableSolid);
            Assert.Equal(holes - 1, solids.RenderableSolidsHoles.Count);

            solids.DisposeNativeMemory();
            Assert.Equal(holes - 1, solids.RenderableSolidsHoles.Count);
        }
    }
}
