namespace TALLENEX.Applications.Cam.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using Infragistics.Win.UltraWinToolbars;
    using TALLENEX.Applications.Cam.Controls;
    using TALLENEX.Applications.Cam.Forms;
    using TALLENEX.Shared.Controls;
    using TALLENEX.Shared.Geometry;
    using Xunit;

    /// <summary>
    /// Helpers shared by the tests that drive the program's windows.
    /// </summary>
    internal static class TestSupport
    {
        /// <summary>
        /// The full path of a file of tests/data.
        /// </summary>
        public static string DataFile(string name)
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

        /// <summary>
        /// The control's children, grandchildren and so on.
        /// </summary>
        public static IEnumerable<Control> AllControls(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandChild in AllControls(child))
                {
                    yield return grandChild;
                }
            }
        }

        /// <summary>
        /// The toolbars manager whose ribbon, toolbars or menus the control shows (found through
        /// the control's own toolbar dock areas).
        /// </summary>
        public static UltraToolbarsManager ToolbarsManager(Control control)
        {
            return control.Controls.OfType<UltraToolbarsDockArea>().First().ToolbarsManager;
        }

        /// <summary>
        /// Clicks the tool of the key as a click on one of its items does (a state button
        /// toggles, then the manager raises ToolClick); the tool must be enabled.
        /// </summary>
        public static void Click(UltraToolbarsManager manager, string key)
        {
            ToolBase tool = manager.Tools[key];
            Assert.True(tool.SharedProps.Enabled, key + " is disabled");
            tool.OnUserClick(manager);
        }

        /// <summary>
        /// Right-clicks the control at the point: the cursor moves there and the control's
        /// context menu opens. Runs use on the entries that show (not separators; none when the
        /// menu does not open), then closes the menu.
        /// </summary>
        public static void RightClick(Control control, Point point, Action<List<ToolStripItem>> use)
        {
            Cursor.Position = control.PointToScreen(point);
            ContextMenuStrip menu = control.ContextMenuStrip;
            menu.Show(control, point);
            try
            {
                use(menu.Visible ? menu.Items.Cast<ToolStripItem>().Where(i => i.Available && !(i is ToolStripSeparator)).ToList() : new List<ToolStripItem>());
            }
            finally
            {
                menu.Close();
            }
        }

        /// <summary>
        /// The captions of the entries of the control's context menu at the point.
        /// </summary>
        public static List<string> ContextMenuEntries(Control control, Point point)
        {
            List<string> entries = null;
            RightClick(control, point, items => entries = items.Select(i => i.Text).ToList());
            return entries;
        }

        /// <summary>
        /// Clicks the entry showing the tool of the key on the control's context menu at the
        /// point; the entry must show.
        /// </summary>
        public static void ClickContextMenu(Control control, Point point, string key)
        {
            string caption = ToolbarsManager(control).Tools[key].CaptionResolved;
            RightClick(control, point, items => items.Single(i => i.Text == caption).PerformClick());
        }

        /// <summary>
        /// Clicks the entry showing the tool subKey in the submenu of the entry showing the tool
        /// key, on the control's context menu at the point; both entries must show.
        /// </summary>
        public static void ClickContextMenu(Control control, Point point, string key, string subKey)
        {
            UltraToolbarsManager manager = ToolbarsManager(control);
            string caption = manager.Tools[key].CaptionResolved;
            string subCaption = manager.Tools[subKey].CaptionResolved;
            RightClick(control, point, items =>
            {
                ToolStripDropDownItem entry = (ToolStripDropDownItem)items.Single(i => i.Text == caption);
                entry.ShowDropDown();
                entry.DropDownItems.Cast<ToolStripItem>().Single(i => i.Available && i.Text == subCaption).PerformClick();
            });
        }

        /// <summary>
        /// Raises one of the control's event handlers (OnMouseDown, OnDragDrop...) as Windows
        /// Forms does on input.
        /// </summary>
        public static void Raise(Control control, string handler, EventArgs e)
        {
            typeof(Control).GetMethod(handler, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(control, new object[] { e });
        }

        /// <summary>
        /// Raises one of the control's mouse handlers (OnMouseMove, OnMouseDown, OnMouseUp,
        /// OnMouseWheel) as the mouse does.
        /// </summary>
        public static void Mouse(Control control, string handler, MouseButtons buttons, Point point, int delta = 0)
        {
            Raise(control, handler, new MouseEventArgs(buttons, 1, point.X, point.Y, delta));
        }

        /// <summary>
        /// Left-clicks the control at each point in turn: the mouse moves there, presses and
        /// releases.
        /// </summary>
        public static void ClickAt(Control control, params Point[] points)
        {
            foreach (Point point in points)
            {
                Mouse(control, "OnMouseMove", MouseButtons.None, point);
                Mouse(control, "OnMouseDown", MouseButtons.Left, point);
                Mouse(control, "OnMouseUp", MouseButtons.Left, point);
            }
        }

        /// <summary>
        /// The control of the name among the parent's controls at any depth.
        /// </summary>
        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// The point of the 2D view where a point of a face (in the face's millimetres) is drawn.
        /// </summary>
        public static Point ClientPoint(CamControl view, FaceType face, double x, double y)
        {
            Vector2 at = view.PieceView.GetProfileView(face).ProfileOffset + new Vector2(x, y);
            return view.DrawingPointToClient((PointF)at);
        }

        /// <summary>
        /// Gives the property of the name (an element of an array property by its label, "[1]")
        /// a value in the property grid as the user does: the object shown (or the array) takes
        /// the value, then the grid raises PropertyValueChanged.
        /// </summary>
        public static void EditProperty(ACPropertyGrid grid, string name, object value)
        {
            GridItem item = grid.EnumerateAllItems().Single(i => i.PropertyDescriptor != null && (i.PropertyDescriptor.Name == name || i.Label == name));
            object owner = item.Parent.GridItemType == GridItemType.Property ? item.Parent.Value : grid.SelectedObject;
            object old = item.Value;
            item.PropertyDescriptor.SetValue(owner, value);
            typeof(PropertyGrid).GetMethod("OnPropertyValueChanged", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(grid, new object[] { new PropertyValueChangedEventArgs(item, old) });
        }

        /// <summary>
        /// How many of the control's pixels are drawn in something darker than light grey.
        /// </summary>
        public static int DarkPixels(Control control)
        {
            using (Bitmap bitmap = new Bitmap(control.Width, control.Height))
            {
                control.DrawToBitmap(bitmap, new Rectangle(Point.Empty, control.Size));
                int count = 0;
                for (int y = 0; y < bitmap.Height; y++)
                {
                    for (int x = 0; x < bitmap.Width; x++)
                    {
                        Color colour = bitmap.GetPixel(x, y);
                        if (colour.R < 200 || colour.G < 200 || colour.B < 200)
                        {
                            count++;
                        }
                    }
                }

                return count;
            }
        }
    }

    /// <summary>
    /// Answers the next modal dialog of a type (MessageBoxForm for a message box) once it
    /// shows, with its button of a text (or by closing it), until disposed; fill, when given,
    /// first fills in the dialog.
    /// </summary>
    internal sealed class DialogAnswer : IDisposable
    {
        private readonly Timer mTimer = new Timer { Interval = 50 };

        public DialogAnswer(string typeName, string button, Action<Form> fill = null)
        {
            mTimer.Tick += (sender, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == typeName);
                if (dialog == null) return;

                mTimer.Stop();
                Caption = dialog.Text;
                if (fill != null)
                {
                    fill(dialog);
                }

                Button answer = TestSupport.AllControls(dialog).OfType<Button>().FirstOrDefault(b => b.Text == button);
                if (answer != null)
                {
                    answer.PerformClick();
                }
                else
                {
                    dialog.Close();
                }
            };
            mTimer.Start();
        }

        /// <summary>
        /// The caption of the dialog answered, or null while none showed.
        /// </summary>
        public string Caption { get; private set; }

        public void Dispose()
        {
            mTimer.Dispose();
        }
    }

    /// <summary>
    /// The main window as the program starts it, CamForm(null, null) (the limited version),
    /// shown, with a file of tests/data loaded through its LoadCamFile(path) unless none is
    /// named.
    /// </summary>
    internal sealed class MainWindow : IDisposable
    {
        public MainWindow(string dataFile = null)
        {
            Form = new CamForm(null, null);
            Form.Show();
            if (dataFile != null)
            {
                Form.LoadCamFile(TestSupport.DataFile(dataFile));
            }
        }

        public CamForm Form { get; private set; }

        public CamContainerControl Container
        {
            get { return Form.Controls.OfType<CamContainerControl>().Single(); }
        }

        /// <summary>
        /// The 2D view.
        /// </summary>
        public CamControl View
        {
            get { return Container.CamControl; }
        }

        /// <summary>
        /// The manager of the ribbon, its application menu and its quick access toolbar.
        /// </summary>
        public UltraToolbarsManager Ribbon
        {
            get { return TestSupport.ToolbarsManager(Form); }
        }

        public T Tool<T>(string key) where T : ToolBase
        {
            return (T)Ribbon.Tools[key];
        }

        /// <summary>
        /// Clicks the ribbon tool of the key (see <see cref="TestSupport.Click"/>).
        /// </summary>
        public void Click(string key)
        {
            TestSupport.Click(Ribbon, key);
        }

        public void Dispose()
        {
            Form.Dispose();
        }
    }

    /// <summary>
    /// A shown form holding the panes (behind the licence check, as CamForm holds them) with
    /// a file loaded: a file of tests/data, or a file named by its full path; beam.nc1 (six
    /// holes, the third a slot) unless another is named.
    /// </summary>
    internal sealed class Pane : IDisposable
    {
        private readonly Form mForm = new Form { Size = new Size(1200, 800) };

        public Pane(string file = "beam.nc1")
        {
            Container = new CamContainerControl { Dock = DockStyle.Fill };
            mForm.Controls.Add(Container);
            mForm.Show();
            Container.CamControl.LoadCamFile(Path.IsPathRooted(file) ? file : TestSupport.DataFile(file));
        }

        public CamContainerControl Container { get; private set; }

        public ACUltraGrid Grid
        {
            get { return Container.HolesViewControl.Grid; }
        }

        public List<HoleView> Holes
        {
            get { return Container.CamControl.PieceView.Holes; }
        }

        public void Dispose()
        {
            mForm.Dispose();
        }
    }
}
